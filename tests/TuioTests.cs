/*
 * Drives the native TUIO client and OSC parser with packets built by Tuio. The packets are either
 * sent over UDP to a connected client or fed straight to ProcessTuioPacket. An AppContainer
 * registered as listener collects events as cursor entries, and Event reads each one back as "text
 * number". Find looks up a session in a client list chosen by byte offset: the tests cast offset
 * 24 to a cursor list and look up objects at offset 16. Parser tests check that bad bytes raise
 * NativeException. The last test checks object speeds computed from successive updates.
 */
using System;
using Xunit;

/// <summary>
/// xUnit does not run tests in the same collection in parallel, so the tests that use sockets do
/// not overlap.
/// </summary>
[Collection("program")]
public unsafe class TuioTests
{
    private const int Port = 3343;

    private static AppContainer* NewListener(TUIO.TuioClient* client)
    {
        AppContainer* app = Module1.InitAppContainer((AppContainer*)Module1.@new((uint)sizeof(AppContainer)));
        Module1.AddTuioListener(client, app);
        return app;
    }

    private static string Event(AppContainer* app, uint i)
    {
        BasicCursor* cursor = Module1.GetCursorAt((std.CursorVector*)app, i);
        return new string(Module1.GetStringData((std.@string*)cursor)) + " " + *(int*)((byte*)cursor + 28);
    }

    private static TUIO.TuioContainer* Find(TUIO.TuioClient* client, int list, int si)
    {
        return (TUIO.TuioContainer*)Module1.FindSessionContainer((byte*)client + list, si);
    }

    private static void Process(TUIO.TuioClient* client, byte[] packet)
    {
        // Parsing happens on the calling thread, so the checks after each call need no waiting.
        Module1.ProcessTuioPacket(client, Tuio.Native(packet), packet.Length);
    }

    [Fact]
    public void ConnectedClientKeepsListsAndTellsItsListener()
    {
        TUIO.TuioClient* client = Module1.InitTuioClient((TUIO.TuioClient*)Module1.@new((uint)sizeof(TUIO.TuioClient)), Port);
        AppContainer* app = NewListener(client);
        Module1.ConnectTuioClient(client);
        Tuio.Send(Port, Tuio.CursorFrame(1, new[] { 5 }, new[] { 5f, 0.1f, 0.2f }));
        // The object set message carries session 7, symbol 3 and position (0.4, 0.5). The five
        // trailing zeros fill the rest.
        Tuio.Send(Port, Tuio.Bundle(Tuio.Message("/tuio/2Dobj", "alive", 7), Tuio.Message("/tuio/2Dobj", "set", 7, 3, 0.4f, 0.5f, 1f, 0f, 0f, 0f, 0f, 0f), Tuio.Message("/tuio/2Dobj", "fseq", 1)));
        // A background receiver handles the packets, so the test polls until the int at byte 20 of
        // the client reads 1 before checking the lists.
        Tuio.WaitFor(() => *(int*)((byte*)client + 20) == 1);
        Assert.Equal(1u, Module1.GetCursorListSize((std.CursorList*)((byte*)client + 24)));
        Assert.Equal(0.1f, Module1.GetTuioPointX((TUIO.TuioPoint*)((byte*)Find(client, 24, 5) + 4)));
        Assert.Equal(3, Module1.GetTuioObjectSymbolId((TUIO.TuioObject*)Find(client, 16, 7)));
        Assert.Equal("add 5", Event(app, 0));
        // An empty alive list in frame 2 removes cursor 5, which gives the listener a second
        // event.
        Tuio.Send(Port, Tuio.CursorFrame(2, new int[0]));
        Tuio.WaitFor(() => Module1.GetCursorCount((std.CursorVector*)app) == 2);
        Assert.Equal("remove 5", Event(app, 1));
        Assert.True(Module1.IsCursorListEmpty((std.CursorList*)((byte*)client + 24)));
        Module1.DisconnectTuioClient(client);
        Assert.False(Module1.IsTuioConnected(client));
        // A second client on the same port after disconnect shows the port is free again. Its int
        // at byte 4 is non-zero right after init.
        TUIO.TuioClient* again = Module1.InitTuioClient((TUIO.TuioClient*)Module1.@new((uint)sizeof(TUIO.TuioClient)), Port);
        Assert.NotEqual(0, *(int*)((byte*)again + 4));
        Module1.ConnectTuioClient(again);
        Module1.DisconnectTuioClient(again);
    }

    [Fact]
    public void CursorsAreAddedMovedAndRemovedByFrame()
    {
        // Packets here are processed directly and the client is never connected, and Port + 1
        // keeps its socket apart from the first test.
        TUIO.TuioClient* client = Module1.InitTuioClient((TUIO.TuioClient*)Module1.@new((uint)sizeof(TUIO.TuioClient)), Port + 1);
        AppContainer* app = NewListener(client);
        Process(client, Tuio.CursorFrame(1, new[] { 1, 2 }, new[] { 1f, 0.1f, 0.1f }, new[] { 2f, 0.2f, 0.2f }));
        Process(client, Tuio.CursorFrame(2, new[] { 1, 2 }, new[] { 1f, 0.3f, 0.1f }, new[] { 2f, 0.2f, 0.2f }));
        TUIO.TuioContainer* moved = Find(client, 24, 1);
        Assert.Equal(0.3f, Module1.GetTuioPointX((TUIO.TuioPoint*)((byte*)moved + 4)));
        Assert.Equal(2, *(int*)((byte*)moved + 52));
        // Cursor 2 was sent at the same position in frame 2 and produced no event, so the event
        // count is still 5 after frame 4: add 1, add 2, update 1, remove 1, add 3.
        Assert.Equal(new[] { "add 1", "add 2", "update 1" }, new[] { Event(app, 0), Event(app, 1), Event(app, 2) });
        Process(client, Tuio.CursorFrame(3, new[] { 2 }));
        Assert.Equal("remove 1", Event(app, 3));
        Process(client, Tuio.CursorFrame(4, new[] { 2, 3 }, new[] { 3f, 0.5f, 0.5f }));
        // After cursor 1 leaves, the new cursor 3 gets cursor id 0 while cursor 2 keeps id 1.
        Assert.Equal(0, Module1.GetTuioCursorId((TUIO.TuioCursor*)Find(client, 24, 3)));
        Assert.Equal(1, Module1.GetTuioCursorId((TUIO.TuioCursor*)Find(client, 24, 2)));
        // This frame number, 2, is lower than the last one, 4, and the client ignores it: cursor 2
        // keeps x 0.2 and no event is added.
        Process(client, Tuio.CursorFrame(2, new[] { 2, 3 }, new[] { 2f, 0.9f, 0.9f }));
        Assert.Equal(0.2f, Module1.GetTuioPointX((TUIO.TuioPoint*)((byte*)Find(client, 24, 2) + 4)));
        Assert.Equal(5u, Module1.GetCursorCount((std.CursorVector*)app));
        // A lone message outside a bundle, with a float where an id is expected, adds no event.
        Process(client, Tuio.Message("/tuio/2Dcur", "set", 2f));
        Assert.Equal(5u, Module1.GetCursorCount((std.CursorVector*)app));
        // The client never connected, so the test frees the socket stored at byte 4 itself.
        Module1.FreeListeningSocket((UdpListeningReceiveSocket*)*(int*)((byte*)client + 4));
    }

    [Fact]
    public void MalformedBundlesAndMessagesAreRejected()
    {
        byte[] message = Tuio.Message("/tuio/2Dcur", "fseq", 1);
        // The cases are: a bundle cut to 12 bytes, shorter than its 16-byte header; elements sized
        // 6 and 2, which are not multiples of 4; a first byte other than '#'; and byte 19, the low
        // byte of the first element's size, set to 200, which is more than the 28 bytes that
        // follow.
        var bad = new[]
        {
            Tuio.Bundle(message).AsSpanCopy(0, 12),
            Tuio.Bundle(new byte[] { 1, 2, 3, 4, 5, 6 }, new byte[2]),
            Tuio.Bundle(message).Patched(0, (byte)'*'),
            Tuio.Bundle(message).Patched(19, 200),
        };
        foreach (byte[] bundle in bad)
            Assert.Throws<Module1.NativeException>(() => Module1.ParseReceivedBundle((osc.ReceivedBundle*)Module1.@new((uint)sizeof(osc.ReceivedBundle)), Tuio.Native(bundle), (uint)bundle.Length));
        // The cases are: an address with no terminating zero; byte 12, the ',' that opens the type
        // tags, replaced; the int argument cut off; and the 'i' tag of "/a" at byte 5 turned into
        // the unknown tag 'q'.
        var badMessages = new[]
        {
            new byte[] { (byte)'/', (byte)'a', (byte)'b', (byte)'c' },
            message.Patched(12, (byte)'x'),
            message.AsSpanCopy(0, message.Length - 4),
            Tuio.Message("/a", 1).Patched(5, (byte)'q'),
        };
        foreach (byte[] bytes in badMessages)
            Assert.Throws<Module1.NativeException>(() => Module1.ParseReceivedMessage((osc.ReceivedMessage*)Module1.@new((uint)sizeof(osc.ReceivedMessage)), Tuio.Native(bytes), (uint)bytes.Length));
        osc.ReceivedBundle* good = (osc.ReceivedBundle*)Module1.@new((uint)sizeof(osc.ReceivedBundle));
        // Two elements, a message and a nested bundle, and the int at byte 8 of the parsed bundle
        // must read 2.
        byte[] two = Tuio.Bundle(message, Tuio.Bundle(message));
        Module1.InitReceivedBundle(good, (osc.ReceivedPacket*)Module1.InitReceivedPacket((osc.ReceivedPacket*)Module1.@new((uint)sizeof(osc.ReceivedPacket)), Tuio.Native(two), two.Length));
        Assert.Equal(2, *(int*)((byte*)good + 8));
    }

    private static TUIO.TuioTime Time(int sec)
    {
        return *Module1.InitTuioTime((TUIO.TuioTime*)Module1.@new((uint)sizeof(TUIO.TuioTime)), sec, 0);
    }

    [Fact]
    public void ObjectSpeedsComeFromItsPath()
    {
        TUIO.TuioObject* tobj = Module1.NewTuioObject(Time(0), 1, 2, 0.1f, 0.1f, 0f);
        var container = (TUIO.TuioContainer*)tobj;
        Module1.UpdateTuioObject(tobj, Time(1), 0.4f, 0.5f, 0f);
        // In one second the object moves 0.3 in x and 0.4 in y, so its motion speed is 0.5, a
        // 3-4-5 triangle, and its acceleration from rest is 0.5.
        Assert.Equal(0.3f, Module1.GetContainerXSpeed(container), 5);
        Assert.Equal(0.4f, Module1.GetContainerYSpeed(container), 5);
        Assert.Equal(0.5f, Module1.GetContainerMotionSpeed(container), 5);
        Assert.Equal(0.5f, Module1.GetContainerMotionAccel(container), 5);
        Assert.Equal(1, Module1.GetContainerStatus(container));
        Module1.UpdateTuioObject(tobj, Time(2), 0.4f, 0.5f, 0f);
        Assert.Equal(2, Module1.GetContainerStatus(container));
        // A quarter turn of π/2 in one second is a rotation speed of 0.25 turns per second. The
        // container reports no movement because its position did not change, while the object
        // counts as moving because it turned.
        Module1.UpdateTuioObject(tobj, Time(3), 0.4f, 0.5f, (float)(Math.PI / 2));
        Assert.Equal(0.25f, Module1.GetTuioObjectRotationSpeed(tobj), 5);
        Assert.Equal(5, Module1.GetContainerStatus(container));
        Assert.True(Module1.IsTuioObjectMoving(tobj));
        Assert.False(Module1.IsContainerMoving(container));
        // The angle -1.4π is the same as 0.6π, which is 0.1π past the last angle, or 0.05 of a
        // full turn in one second.
        Module1.UpdateTuioObject(tobj, Time(4), 0.4f, 0.5f, (float)(-1.4 * Math.PI));
        Assert.Equal(0.05f, Module1.GetTuioObjectRotationSpeed(tobj), 4);
        Assert.Equal(5, *(int*)((byte*)tobj + 52));
    }
}

internal static class Bytes
{
    /// <summary>
    /// Both helpers return new arrays, so the shared message and bundle bytes stay intact across
    /// the cases.
    /// </summary>
    internal static byte[] AsSpanCopy(this byte[] bytes, int start, int length)
    {
        var copy = new byte[length];
        Array.Copy(bytes, start, copy, 0, length);
        return copy;
    }

    internal static byte[] Patched(this byte[] bytes, int index, byte value)
    {
        var copy = (byte[])bytes.Clone();
        copy[index] = value;
        return copy;
    }
}
