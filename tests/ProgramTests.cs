/*
 * Starts the program once through Main on a dedicated STA thread that every test in the "program"
 * collection shares, and waits until the form exists and its log reports it is serving. The tests
 * then feed it TUIO frames over UDP and read its TCP output line by line. Form state is read only
 * through Invoke on the UI thread. On disposal the window is closed, the thread must end within 10
 * seconds, and both ports are bound again.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TouchEventServer;
using Xunit;

/// <summary>
/// Runs the program from its start, Main, on its own UI thread for the tests of its collection.
/// </summary>
public sealed class ProgramFixture : IDisposable
{
    private readonly Thread ui = new Thread(() => Module1.Main(new string[0]));

    public ProgramFixture()
    {
        // Windows Forms expects its UI thread to be in a single-threaded apartment.
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        Tuio.WaitFor(() => Form1.theInstance != null && Form1.theInstance.IsHandleCreated && Log().Contains("serving touch events"));
    }

    public static string Log()
    {
        // Control text has to be read on the thread that owns the handle, which is why the
        // constructor waits for IsHandleCreated.
        return (string)Form1.theInstance.Invoke((Func<string>)(() => Form1.theInstance.log.Text));
    }

    public void Dispose()
    {
        Form1.theInstance.Invoke((Action)Form1.theInstance.Close);
        Assert.True(ui.Join(10000));
        // Start and the UdpClient constructor throw if the port is still bound, so disposal fails
        // if the program kept a socket open.
        new TcpListener(IPAddress.Loopback, Module1.ServerPort).Start();
        new UdpClient(Module1.TuioPort).Close();
    }
}

[CollectionDefinition("program")]
public sealed class ProgramCollection : ICollectionFixture<ProgramFixture>
{
}

[Collection("program")]
public unsafe class ProgramTests
{
    [Fact]
    public void StartOpensTheWindowAndLogsFromAnyThread()
    {
        Assert.True((bool)Form1.theInstance.Invoke((Func<bool>)(() => Form1.theInstance.Visible)));
        Assert.Contains("listening to TUIO messages on UDP port 3333", ProgramFixture.Log());
        // The log is written from a non-UI thread, so the line may appear only later. WaitFor
        // polls until it does.
        var worker = new Thread(() => Module1.Log("a line from another thread"));
        worker.Start();
        worker.Join();
        Tuio.WaitFor(() => ProgramFixture.Log().Contains("a line from another thread"));
    }

    private static StreamReader Connect(TcpClient client)
    {
        client.Connect("127.0.0.1", Module1.ServerPort);
        client.ReceiveTimeout = 5000;
        return new StreamReader(client.GetStream());
    }

    [Fact]
    public void ServesCursorEventsToOneClientAfterAnother()
    {
        using (var first = new TcpClient())
        {
            StreamReader reader = Connect(first);
            Tuio.WaitFor(() => ProgramFixture.Log().Contains("client connected"));
            // Three frames in increasing frame order: cursor 12 appears, then moves, and the empty
            // frame removes it. That yields add, update and remove, the last carrying the final
            // position.
            Tuio.Send(Module1.TuioPort, Tuio.CursorFrame(101, new[] { 12 }, new[] { 12f, 0.5f, 0.25f }));
            Tuio.Send(Module1.TuioPort, Tuio.CursorFrame(102, new[] { 12 }, new[] { 12f, 0.75f, 0.5f }));
            Tuio.Send(Module1.TuioPort, Tuio.CursorFrame(103, new int[0]));
            Assert.Equal("add 12 0.5 0.25", reader.ReadLine());
            Assert.Equal("update 12 0.75 0.5", reader.ReadLine());
            Assert.Equal("remove 12 0.75 0.5", reader.ReadLine());
        }
        // The test waits for the disconnect before connecting a second client, checking that the
        // server accepts clients one after another.
        Tuio.WaitFor(() => ProgramFixture.Log().Contains("client disconnected"));
        using (var second = new TcpClient())
        {
            StreamReader reader = Connect(second);
            Tuio.Send(Module1.TuioPort, Tuio.CursorFrame(104, new[] { 13 }, new[] { 13f, 0.125f, 1f }));
            // 1f is written as "1", with no decimal part.
            Assert.Equal("add 13 0.125 1", reader.ReadLine());
        }
    }

    [Fact]
    public void MalformedPacketIsDroppedWithALogLine()
    {
        // A bundle with a three-byte body is dropped, and the only visible effect is the log line.
        Tuio.Send(Module1.TuioPort, Tuio.Bundle(new byte[] { 1, 2, 3 }));
        Tuio.WaitFor(() => ProgramFixture.Log().Contains("malformed OSC bundle"));
    }
}
