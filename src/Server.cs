using System;
using System.Globalization;

internal unsafe partial class Module1
{
    /// <summary>
    /// The TCP port on which the ServerSocket serves touch events.
    /// </summary>
    internal const int ServerPort = 3334;

    private static readonly string[] CursorEventNames = { "add", "update", "remove" };

    /// <summary>
    /// AppContainer: the queue of cursor events, a vector of BasicCursor, at 0, its mutex at 16
    /// and a BasicCursor to build the next event in at 20.
    /// </summary>
    internal static AppContainer* InitAppContainer(AppContainer* app)
    {
        InitCursorVector((std.CursorVector*)app);
        *IntFieldAt(app, 16) = CreateMutex(null, false, null);
        InitEmptyString((std.@string*)((byte*)app + 20));
        return app;
    }

    /// <summary>
    /// The listener's cursor handler: queues an add (0), update (1) or remove (2) for the server.
    /// </summary>
    internal static void ProcessCursorEvent(AppContainer* app, TUIO.TuioCursor* tcur, int kind)
    {
        BasicCursor* cursor = (BasicCursor*)((byte*)app + 20);
        sbyte* name = NewText(CursorEventNames[kind]);
        WaitForSingleObject(*IntFieldAt(app, 16), uint.MaxValue);
        AssignCString((std.@string*)cursor, name);
        *IntFieldAt(cursor, 28) = GetContainerSessionId((TUIO.TuioContainer*)tcur);
        *(float*)((byte*)cursor + 32) = GetTuioPointX((TUIO.TuioPoint*)((byte*)tcur + 4));
        *(float*)((byte*)cursor + 36) = GetTuioPointY((TUIO.TuioPoint*)((byte*)tcur + 4));
        PushBackCursor((std.CursorVector*)app, cursor);
        ReleaseMutex(*IntFieldAt(app, 16));
        @delete(name);
    }

    /// <summary>
    /// The listener's object handler, which like ProcessFrame has nothing to do.
    /// </summary>
    internal static void ProcessObjectEvent(AppContainer* app, TUIO.TuioObject* tobj, int kind)
    {
    }

    /// <summary>
    /// Listens without blocking on the port; the flag at 1092 tells that it does. The listening
    /// handle is kept at 1096, the client's at 1100, and state 1 means no client.
    /// </summary>
    internal static ServerSocket* OpenServerSocket(ServerSocket* server, int port)
    {
        uint listener = socket(2, 1, 6);
        uint nonBlocking = 1u;
        IpEndpointName* endpoint = InitEndpoint((IpEndpointName*)@new((uint)sizeof(IpEndpointName)), 0u, port);
        bool listening = BindSocket(listener, endpoint) == 0 && listen(listener, 1) == 0 && ioctlsocket(listener, unchecked((int)0x8004667E), &nonBlocking) == 0;
        @delete(endpoint);
        *IntFieldAt(server, 64) = 1;
        *IntFieldAt(server, 1096) = (int)listener;
        SetSocketFlag(server, listening);
        Log(listening ? "serving touch events on TCP port " + port : "could not listen on TCP port " + port);
        return server;
    }

    /// <summary>
    /// One step of the server, on the UI thread: accepts a client when there is none, closes a
    /// client that has gone, and sends the client each queued event as a line of text in the
    /// 1024-byte buffer at 68. The queue is emptied either way.
    /// </summary>
    internal static void ServeTouchEvents(ServerSocket* server, AppContainer* app)
    {
        if (*((byte*)server + 1092) == 0)
        {
            return;
        }
        c.CharBuffer1024* line = (c.CharBuffer1024*)((byte*)server + 68);
        uint client = (uint)*IntFieldAt(server, 1100);
        if (GetSocketState(server) == 1)
        {
            uint nonBlocking = 1u;
            client = accept((uint)*IntFieldAt(server, 1096), null, null);
            if (client != uint.MaxValue)
            {
                ioctlsocket(client, unchecked((int)0x8004667E), &nonBlocking);
                *IntFieldAt(server, 1100) = (int)client;
                *IntFieldAt(server, 64) = 0;
                Log("client connected");
            }
        }
        else
        {
            int received = recv(client, (sbyte*)line, 1024, 0);
            if (received == 0 || (received < 0 && WSAGetLastError() != 10035))
            {
                CloseServerSocket(server);
                Log("client disconnected");
            }
        }
        WaitForSingleObject(*IntFieldAt(app, 16), uint.MaxValue);
        for (uint i = 0u; i < GetCursorCount((std.CursorVector*)app) && GetSocketState(server) != 1; i++)
        {
            BasicCursor* cursor = GetCursorAt((std.CursorVector*)app, i);
            sbyte* values = NewText(string.Format(CultureInfo.InvariantCulture, " {0} {1} {2}\n", *IntFieldAt(cursor, 28), *(float*)((byte*)cursor + 32), *(float*)((byte*)cursor + 36)));
            CopyToBuffer1024(line, GetStringData((std.@string*)cursor));
            AppendToBuffer1024(line, values);
            @delete(values);
            if (send(client, (sbyte*)line, (int)GetStringLength((sbyte*)line), 0) < 0)
            {
                CloseServerSocket(server);
                Log("client disconnected");
            }
        }
        DestroyCursorRange((std.CursorVector*)app, (BasicCursor*)*(int*)app, (BasicCursor*)*IntFieldAt(app, 4));
        *IntFieldAt(app, 4) = *(int*)app;
        ReleaseMutex(*IntFieldAt(app, 16));
    }

    /// <summary>
    /// Stops listening and closes the client's socket if one is open.
    /// </summary>
    internal static void CloseServer(ServerSocket* server)
    {
        SetSocketFlag(server, false);
        closesocket((uint)*IntFieldAt(server, 1096));
        if (GetSocketState(server) != 1)
        {
            CloseServerSocket(server);
        }
    }
}
