/*
 * Receives TUIO data over UDP and keeps cursor and object containers in native memory at fixed
 * byte offsets. The client is given to the UDP socket as its packet listener. ProcessTuioPacket
 * unpacks OSC bundles and messages: "set" messages stage copies in a per-frame list, "alive"
 * messages replace an alive id list, and "fseq" runs ProcessFrameSequence. ProcessFrameSequence
 * marks missing containers removed and passes each staged entry to CommitFrameContainer. Commits
 * change the client's object or cursor list under that list's lock, then send add, update or
 * remove events and a frame event to the listeners. Each container keeps a path of past points,
 * from which speeds and accels can be derived.
 */
using System;
using System.Diagnostics;

internal unsafe partial class Module1
{
    internal const int TuioPort = 3333;

    /// <summary>
    /// Started when the class is initialized, so session times count from then; every TuioTime made
    /// by GetSessionTime reads this one clock.
    /// </summary>
    private static readonly Stopwatch SessionClock = Stopwatch.StartNew();

    /// <summary>
    /// The time since the program started, which TUIO calls the session time.
    /// </summary>
    internal static TUIO.TuioTime GetSessionTime()
    {
        // Ticks are scaled to microseconds before dividing so the fraction is kept: with a
        // 10,000,000 Hz clock and 25,000,000 ticks, usec is 2,500,000, which is stored below as 2
        // seconds and 500,000 microseconds.
        long usec = SessionClock.ElapsedTicks * 1000000L / Stopwatch.Frequency;
        // The TuioTime is filled as two ints, whole seconds in the first and the remaining
        // microseconds in the second, so the microsecond part stays within 0 to 999,999.
        TUIO.TuioTime time = default(TUIO.TuioTime);
        ((int*)&time)[0] = (int)(usec / 1000000L);
        ((int*)&time)[1] = (int)(usec % 1000000L);
        return time;
    }

    /// <summary>
    /// A new point's current and start times are both the session time.
    /// </summary>
    internal static TUIO.TuioPoint* InitTuioPoint(TUIO.TuioPoint* point, float xp, float yp)
    {
        // Sets the position first; offset 8 holds the current time and offset 16 the start time,
        // and the copy makes them equal.
        UpdateTuioPoint(point, xp, yp);
        *(TUIO.TuioTime*)((byte*)point + 8) = GetSessionTime();
        *(TUIO.TuioTime*)((byte*)point + 16) = *(TUIO.TuioTime*)((byte*)point + 8);
        return point;
    }

    /// <summary>
    /// A container starts at the given time with no speeds, status 0 (added) and its position as
    /// the first point of its path.
    /// </summary>
    internal static void InitTuioContainer(TUIO.TuioContainer* container, TUIO.TuioTime ttime, int si, float xp, float yp)
    {
        *(int*)container = 0;
        // The embedded point starts at offset 4, so its position is at 4, its time at 12 and its
        // start time at 20. After it come the session id at 28, the x and y speeds at 32 and 36,
        // the motion speed and accel at 40 and 44 (all four zeroed by two long writes), the path
        // list at 48 and the status at 60.
        UpdateTuioPoint((TUIO.TuioPoint*)((byte*)container + 4), xp, yp);
        *(TUIO.TuioTime*)((byte*)container + 12) = ttime;
        *(TUIO.TuioTime*)((byte*)container + 20) = ttime;
        *IntFieldAt(container, 28) = si;
        *(long*)((byte*)container + 32) = 0L;
        *(long*)((byte*)container + 40) = 0L;
        // The path list gets a fresh head node that is never a path point; FreeTuioContainer
        // deletes it after clearing the list. The push needs the position and time already set
        // above.
        InitNodeList((byte*)container + 48, AllocatePointNodeMemory(1u, 0));
        PushBackPathPoint(container);
        *IntFieldAt(container, 60) = 0;
    }

    internal static TUIO.TuioCursor* NewTuioCursor(TUIO.TuioTime ttime, int si, int ci, float xp, float yp)
    {
        // Allocates raw memory and fills it through InitTuioContainer, then stores the cursor id
        // at offset 64; a staged new cursor passes -1 here and gets its real id only at commit.
        TUIO.TuioCursor* tcur = (TUIO.TuioCursor*)@new((uint)sizeof(TUIO.TuioCursor));
        InitTuioContainer((TUIO.TuioContainer*)tcur, ttime, si, xp, yp);
        *IntFieldAt(tcur, 64) = ci;
        return tcur;
    }

    internal static TUIO.TuioObject* NewTuioObject(TUIO.TuioTime ttime, int si, int sym, float xp, float yp, float a)
    {
        // Objects keep the symbol id at 64 and the angle at 68; rotation speed and rotation accel
        // at 72 and 76 start at zero through one long write.
        TUIO.TuioObject* tobj = (TUIO.TuioObject*)@new((uint)sizeof(TUIO.TuioObject));
        InitTuioContainer((TUIO.TuioContainer*)tobj, ttime, si, xp, yp);
        *IntFieldAt(tobj, 64) = sym;
        *(float*)((byte*)tobj + 68) = a;
        *(long*)((byte*)tobj + 72) = 0L;
        return tobj;
    }

    internal static void FreeTuioContainer(void* container)
    {
        // Clears the path nodes, deletes the path's head node and then the container itself; no
        // list node that points at the container is touched, so it must leave its lists first.
        ClearNodeList((byte*)container + 48);
        @delete((void*)*IntFieldAt(container, 48));
        @delete(container);
    }

    /// <summary>
    /// Appends the container's position and current time to its path.
    /// </summary>
    internal static void PushBackPathPoint(TUIO.TuioContainer* container)
    {
        // Each call adds one node, so the path grows by one point on every motion update and never
        // shrinks until the container is freed.
        std.PointNode._Node* node = AllocatePointNodeMemory(1u, 0);
        TUIO.TuioPoint* point = GetPointNodeValue(node);
        // Copies 16 bytes, the position and current time, then fills the point's start time slot
        // with the current time too.
        memmove(point, (byte*)container + 4, 16u);
        *(TUIO.TuioTime*)((byte*)point + 16) = *(TUIO.TuioTime*)((byte*)container + 12);
        // Inserting before the head node puts the new point at the end of the circular list, where
        // GetLastPathPoint reads it.
        InsertNodeBefore((byte*)container + 48, *IntFieldAt(container, 48), node);
    }

    /// <summary>
    /// Stores the speeds and the motion accel, adds the position to the path and sets the status
    /// from the accel: 1 accelerating, 2 decelerating, else 3 stopped.
    /// </summary>
    internal static void SetContainerMotion(TUIO.TuioContainer* container, float xs, float ys, float ma)
    {
        *(float*)((byte*)container + 32) = xs;
        *(float*)((byte*)container + 36) = ys;
        *(float*)((byte*)container + 40) = (float)Math.Sqrt(xs * xs + ys * ys);
        *(float*)((byte*)container + 44) = ma;
        // The path point uses whatever position and time the caller stored. For the motion speed,
        // xs 3 and ys 4 give 5. A NaN accel fails both comparisons below and gives status 3, as
        // exactly 0 does.
        PushBackPathPoint(container);
        *IntFieldAt(container, 60) = ma > 0f ? 1 : ma < 0f ? 2 : 3;
    }

    internal static void UpdateTuioContainer(TUIO.TuioContainer* container, TUIO.TuioTime ttime, float xp, float yp, float xs, float ys, float ma)
    {
        // The point and time are set before SetContainerMotion, so the new path point carries the
        // new position and time.
        UpdateTuioPoint((TUIO.TuioPoint*)((byte*)container + 4), xp, yp);
        *(TUIO.TuioTime*)((byte*)container + 12) = ttime;
        SetContainerMotion(container, xs, ys, ma);
    }

    internal static void UpdateTuioContainer(TUIO.TuioContainer* container, float xp, float yp, float xs, float ys, float ma)
    {
        // Keeps the stored time, so the path point gets the container's old time; ProcessCursorSet
        // uses this form on its staged copies.
        UpdateTuioPoint((TUIO.TuioPoint*)((byte*)container + 4), xp, yp);
        SetContainerMotion(container, xs, ys, ma);
    }

    /// <summary>
    /// The last point of the path, the one before the head.
    /// </summary>
    internal static TUIO.TuioPoint* GetLastPathPoint(TUIO.TuioContainer* container)
    {
        // Nodes keep the next pointer at offset 0, the previous pointer at 4 and the value at 8,
        // so the head's previous node is the last one appended. A fresh container already has the
        // point pushed by InitTuioContainer.
        return GetPointNodeValue((std.PointNode._Node*)*IntFieldAt((void*)*IntFieldAt(container, 48), 4));
    }

    /// <summary>
    /// Derives the speeds and the motion accel from the last point of the path.
    /// </summary>
    internal static void UpdateTuioContainer(TUIO.TuioContainer* container, TUIO.TuioTime ttime, float xp, float yp)
    {
        // Taken before anything changes, since SetContainerMotion below appends a new point that
        // would then be the last one.
        TUIO.TuioPoint* last = GetLastPathPoint(container);
        UpdateTuioPoint((TUIO.TuioPoint*)((byte*)container + 4), xp, yp);
        *(TUIO.TuioTime*)((byte*)container + 12) = ttime;
        // Elapsed seconds from the last path point's time to the new time; for example 1000 ms to
        // 1040 ms gives dt 0.04.
        float dt = (GetTuioTimeTotalMilliseconds((TUIO.TuioTime*)((byte*)container + 12)) - GetTuioTimeTotalMilliseconds((TUIO.TuioTime*)((byte*)last + 8))) / 1000f;
        // Continuing the example, moving 0.02 gives speed 0.5. With equal times dt is 0, and the
        // float divisions give infinity or NaN instead of throwing.
        float speed = GetTuioPointDistance(last, xp, yp) / dt;
        // The stored motion speed is still the previous one here; a previous speed of 0.3 gives ma
        // (0.5 - 0.3) / 0.04 = 5, and so status 1.
        float ma = (speed - GetContainerMotionSpeed(container)) / dt;
        SetContainerMotion(container, (xp - GetTuioPointX(last)) / dt, (yp - GetTuioPointY(last)) / dt, ma);
    }

    /// <summary>
    /// Moves the object and derives its speeds and accels from the last point of the path. The
    /// turn is taken in full turns within (-0.75, 0.75], and nonzero rotation accel turns status 3
    /// into 5.
    /// </summary>
    internal static void UpdateTuioObject(TUIO.TuioObject* tobj, TUIO.TuioTime ttime, float xp, float yp, float angle)
    {
        // Read before UpdateTuioContainer appends a new path point, which would otherwise be the
        // last point.
        int lastTime = GetTuioTimeTotalMilliseconds((TUIO.TuioTime*)((byte*)GetLastPathPoint((TUIO.TuioContainer*)tobj) + 8));
        float lastAngle = GetTuioObjectAngle(tobj);
        // The old angle and rotation speed are saved first because the stores below overwrite
        // them.
        float lastRotationSpeed = GetTuioObjectRotationSpeed(tobj);
        UpdateTuioContainer((TUIO.TuioContainer*)tobj, ttime, xp, yp);
        float dt = (GetTuioTimeTotalMilliseconds((TUIO.TuioTime*)((byte*)tobj + 12)) - lastTime) / 1000f;
        // Change in full turns; wrapping keeps a crossing of angle zero small. Going from 0.1 to
        // 6.2 radians is about 0.971 turns, which becomes about -0.029.
        double da = (angle - lastAngle) / (2.0 * Math.PI);
        if (da > 0.75)
        {
            da -= 1.0;
        }
        else if (da < -0.75)
        {
            da += 1.0;
        }
        // Rotation speed is in turns per second and rotation accel in turns per second squared,
        // both taken from the saved values.
        float rotationSpeed = (float)da / dt;
        float rotationAccel = (rotationSpeed - lastRotationSpeed) / dt;
        *(float*)((byte*)tobj + 68) = angle;
        *(float*)((byte*)tobj + 72) = rotationSpeed;
        *(float*)((byte*)tobj + 76) = rotationAccel;
        // Only status 3, which a motion accel of zero or NaN gives, is changed; any nonzero or NaN
        // rotation accel makes it 5, and statuses 1 and 2 stay.
        if (rotationAccel != 0f && *IntFieldAt(tobj, 60) == 3)
        {
            *IntFieldAt(tobj, 60) = 5;
        }
    }

    /// <summary>
    /// Status 4 marks the container removed, with the removal time; it stays in its list until
    /// CommitFrameContainer erases it.
    /// </summary>
    internal static void RemoveTuioContainer(void* container, TUIO.TuioTime ttime)
    {
        *(TUIO.TuioTime*)((byte*)container + 12) = ttime;
        *IntFieldAt(container, 60) = 4;
    }

    /// <summary>
    /// TuioClient lists, each a node list of pointers or ids: listeners 8, objects 16, cursors 24,
    /// alive object ids 32, alive cursor ids 40, this frame's objects 48 and cursors 56. Then the
    /// current frame 64, the current time 68, the max cursor id 76 and a session time 80.
    /// </summary>
    internal static TUIO.TuioClient* InitTuioClient(TUIO.TuioClient* client, int port)
    {
        *(int*)client = 0;
        // Each list gets its own fresh head node; the listener, object and cursor lists hold
        // pointers, and the two alive lists hold session ids.
        InitNodeList((byte*)client + 8, AllocateListenerNodeMemory(1u, 0));
        InitNodeList((byte*)client + 16, AllocateObjectNodeMemory(1u, 0));
        InitNodeList((byte*)client + 24, AllocateCursorNodeMemory(1u, 0));
        InitNodeList((byte*)client + 32, AllocateIntNodeMemory(1u, 0));
        InitNodeList((byte*)client + 40, AllocateIntNodeMemory(1u, 0));
        InitNodeList((byte*)client + 48, AllocateObjectNodeMemory(1u, 0));
        InitNodeList((byte*)client + 56, AllocateCursorNodeMemory(1u, 0));
        *IntFieldAt(client, 64) = -1;
        InitTuioTime((TUIO.TuioTime*)((byte*)client + 68));
        *IntFieldAt(client, 76) = -1;
        *IntFieldAt(client, 136) = CreateMutex(null, false, null);
        *IntFieldAt(client, 140) = CreateMutex(null, false, null);
        *((byte*)client + 144) = 0;
        *((byte*)client + 145) = 0;
        // Address 0 with the given port; the endpoint is deleted after the try on both paths.
        IpEndpointName* endpoint = InitEndpoint((IpEndpointName*)@new((uint)sizeof(IpEndpointName)), 0u, port);
        UdpListeningReceiveSocket* udp = (UdpListeningReceiveSocket*)@new((uint)sizeof(UdpListeningReceiveSocket));
        try
        {
            InitListeningSocket(udp, endpoint, (PacketListener*)client);
            Log("listening to TUIO messages on UDP port " + port);
        }
        catch (NativeException e)
        {
            // On a bind failure the socket memory is freed and a null socket is stored at offset
            // 4, so ConnectTuioClient starts no thread.
            FreeException(e);
            @delete(udp);
            udp = null;
            Log("could not bind to UDP port " + port);
        }
        @delete(endpoint);
        *IntFieldAt(client, 4) = (int)udp;
        return client;
    }

    internal static void AddTuioListener(TUIO.TuioClient* client, AppContainer* listener)
    {
        // Listeners are appended without a duplicate check and notified in the order added; one
        // added twice gets each event twice.
        PushBackValue((byte*)client + 8, AllocateListenerNodeMemory(1u, 0), (int)listener);
    }

    /// <summary>
    /// Starts the receive thread; without a bound socket the client stays unconnected.
    /// </summary>
    internal static void ConnectTuioClient(TUIO.TuioClient* client)
    {
        // Offset 4 holds the socket. The connected flag at 145 is set before the thread starts,
        // and the thread handle goes to 132.
        if (*IntFieldAt(client, 4) != 0)
        {
            *((byte*)client + 145) = 1;
            *IntFieldAt(client, 132) = CreateThread(null, 0u, ClientThreadProc, client, 0u, null);
        }
    }

    /// <summary>
    /// Breaks the receive loop, joins the thread and closes the socket.
    /// </summary>
    internal static void DisconnectTuioClient(TUIO.TuioClient* client)
    {
        if (IsTuioConnected(client))
        {
            UdpListeningReceiveSocket* udp = (UdpListeningReceiveSocket*)*IntFieldAt(client, 4);
            BreakListeningSocket(udp);
            // uint.MaxValue waits with no timeout. The socket is freed only after the thread has
            // ended, and offset 4 is zeroed, so a later ConnectTuioClient starts nothing.
            WaitForSingleObject(*IntFieldAt(client, 132), uint.MaxValue);
            CloseHandle(*IntFieldAt(client, 132));
            *((byte*)client + 145) = 0;
            FreeListeningSocket(udp);
            *IntFieldAt(client, 4) = 0;
        }
    }

    internal static void Log(string text)
    {
        // The string is copied to native text for consoleMsg and deleted right after the call.
        sbyte* line = NewText(text);
        consoleMsg(line);
        @delete(line);
    }

    /// <summary>
    /// The client's PacketListener call. A packet that fails the OSC or TUIO checks is dropped
    /// with its error in the log.
    /// </summary>
    internal static void ProcessTuioPacket(TUIO.TuioClient* client, sbyte* data, int size)
    {
        // The packet wrapper is heap memory, freed in the finally block whether the packet was
        // processed or an OSC error was caught.
        osc.ReceivedPacket* packet = (osc.ReceivedPacket*)@new((uint)sizeof(osc.ReceivedPacket));
        try
        {
            ProcessOscPacket(client, InitReceivedPacket(packet, data, size));
        }
        catch (NativeException e)
        {
            consoleMsg(GetOscExceptionWhat((osc.Exception*)e.Error));
            FreeException(e);
        }
        finally
        {
            @delete(packet);
        }
    }

    /// <summary>
    /// A bundle's elements are processed in turn, each one a message or a bundle.
    /// </summary>
    internal static void ProcessOscPacket(TUIO.TuioClient* client, osc.ReceivedPacket* packet)
    {
        // One 28-byte scratch block holds either the bundle at 0, the begin and end iterators at
        // 12 and 16 and the element packet at 20, or a message at 0. Each recursive call gets its
        // own block.
        byte* scratch = (byte*)@new(28u);
        try
        {
            // An OSC bundle starts with '#'; an empty packet, or one with any other first byte, is
            // read as a message.
            if (GetPacketSize(packet) > 0 && *GetPacketData(packet) == '#')
            {
                osc.ReceivedBundle* bundle = InitReceivedBundle((osc.ReceivedBundle*)scratch, packet);
                osc.ReceivedBundleElementIterator* element = GetBundleElementsBegin(bundle, (osc.ReceivedBundleElementIterator*)(scratch + 12));
                osc.ReceivedBundleElementIterator* end = GetBundleElementsEnd(bundle, (osc.ReceivedBundleElementIterator*)(scratch + 16));
                for (; BundleElementIteratorNotEqual(element, end); AdvanceBundleElementIterator(element))
                {
                    osc.ReceivedBundleElement* contents = GetBundleElementReference(element);
                    // Each element is wrapped in the same packet slot and processed recursively,
                    // so nested bundles are handled too.
                    ProcessOscPacket(client, InitReceivedPacket((osc.ReceivedPacket*)(scratch + 20), GetBundleElementContents(contents), GetBundleElementSize(contents)));
                }
            }
            else
            {
                ProcessTuioMessage(client, InitReceivedMessage((osc.ReceivedMessage*)scratch, packet));
            }
        }
        finally
        {
            @delete(scratch);
        }
    }

    /// <summary>
    /// /tuio/2Dobj and /tuio/2Dcur: "set" stages a change for this frame, "alive" lists the
    /// session ids still present, and "fseq" commits the frame.
    /// </summary>
    internal static void ProcessTuioMessage(TUIO.TuioClient* client, osc.ReceivedMessage* message)
    {
        // Addresses must match exactly; any other address returns before the argument stream is
        // allocated.
        string address = new string(GetMessageAddressPattern(message));
        bool cursors = address == "/tuio/2Dcur";
        if (!cursors && address != "/tuio/2Dobj")
        {
            return;
        }
        osc.ReceivedMessageArgumentStream* args = InitArgumentStream((osc.ReceivedMessageArgumentStream*)@new((uint)sizeof(osc.ReceivedMessageArgumentStream)), message);
        try
        {
            // Unknown commands are ignored; argument errors propagate to ProcessTuioPacket after
            // the finally block frees the stream.
            string command = new string(ReadArgument(args, 's'));
            if (command == "set" && cursors)
            {
                ProcessCursorSet(client, args);
            }
            else if (command == "set")
            {
                ProcessObjectSet(client, args);
            }
            else if (command == "alive")
            {
                // Offset 40 holds alive cursor ids and 32 alive object ids; each alive message
                // replaces the whole list.
                byte* alive = (byte*)client + (cursors ? 40 : 32);
                ClearNodeList(alive);
                while (!IsArgumentStreamAtEnd(args))
                {
                    PushBackValue(alive, AllocateIntNodeMemory(1u, 0), ReadInt32Argument(args));
                }
            }
            else if (command == "fseq")
            {
                ProcessFrameSequence(client, ReadInt32Argument(args), cursors);
            }
        }
        finally
        {
            @delete(args);
        }
    }

    /// <summary>
    /// The node, in a list of container pointers, whose container has the session id; 0 if none.
    /// </summary>
    internal static int FindSessionNode(void* list, int si)
    {
        // Walks the circular list from the head's next node back to the head, so an empty list
        // gives 0 and the first match wins.
        int head = *(int*)list;
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            if (GetContainerSessionId((TUIO.TuioContainer*)*IntFieldAt((void*)node, 8)) == si)
            {
                return node;
            }
        }
        return 0;
    }

    internal static void* FindSessionContainer(void* list, int si)
    {
        int node = FindSessionNode(list, si);
        return node == 0 ? null : (void*)*IntFieldAt((void*)node, 8);
    }

    internal static void ProcessCursorSet(TUIO.TuioClient* client, osc.ReceivedMessageArgumentStream* args)
    {
        // Read in 2Dcur order: session id, position, axis speeds, motion accel.
        int si = ReadInt32Argument(args);
        float xp = ReadFloatArgument(args), yp = ReadFloatArgument(args);
        float xs = ReadFloatArgument(args), ys = ReadFloatArgument(args), ma = ReadFloatArgument(args);
        TUIO.TuioCursor* frameCursor = null;
        LockCursorList(client);
        // The committed list is searched under the cursor lock.
        TUIO.TuioContainer* tcur = (TUIO.TuioContainer*)FindSessionContainer((byte*)client + 24, si);
        if (tcur == null)
        {
            // An unknown session stages a new cursor with id -1 and status 0, which the commit
            // treats as an add.
            frameCursor = NewTuioCursor(GetSessionTime(), si, -1, xp, yp);
        }
        else if (GetTuioPointX((TUIO.TuioPoint*)((byte*)tcur + 4)) != xp || GetTuioPointY((TUIO.TuioPoint*)((byte*)tcur + 4)) != yp || GetContainerXSpeed(tcur) != xs || GetContainerYSpeed(tcur) != ys || GetContainerMotionAccel(tcur) != ma)
        {
            // A changed cursor stages a copy with the existing cursor id. The update sets a status
            // of 1 to 3 from ma, so the commit treats the copy as an update. An unchanged cursor
            // stages nothing.
            frameCursor = NewTuioCursor(GetSessionTime(), si, GetTuioCursorId((TUIO.TuioCursor*)tcur), xp, yp);
            UpdateTuioContainer((TUIO.TuioContainer*)frameCursor, xp, yp, xs, ys, ma);
        }
        UnlockCursorList(client);
        if (frameCursor != null)
        {
            // The staging list at 56 is appended after the lock is released.
            PushBackValue((byte*)client + 56, AllocateCursorNodeMemory(1u, 0), (int)frameCursor);
        }
    }

    internal static void ProcessObjectSet(TUIO.TuioClient* client, osc.ReceivedMessageArgumentStream* args)
    {
        // Read in 2Dobj order: session id, symbol, position, angle, axis speeds, rotation speed,
        // motion accel, rotation accel.
        int si = ReadInt32Argument(args), sym = ReadInt32Argument(args);
        float xp = ReadFloatArgument(args), yp = ReadFloatArgument(args), a = ReadFloatArgument(args);
        float xs = ReadFloatArgument(args), ys = ReadFloatArgument(args), rs = ReadFloatArgument(args);
        float ma = ReadFloatArgument(args), ra = ReadFloatArgument(args);
        TUIO.TuioObject* frameObject = null;
        LockObjectList(client);
        TUIO.TuioObject* tobj = (TUIO.TuioObject*)FindSessionContainer((byte*)client + 16, si);
        TUIO.TuioContainer* container = (TUIO.TuioContainer*)tobj;
        if (tobj == null)
        {
            // An unknown session stages a new object with status 0; a changed one stages a copy
            // updated with all sent values, and an unchanged one stages nothing.
            frameObject = NewTuioObject(GetSessionTime(), si, sym, xp, yp, a);
        }
        else if (GetTuioPointX((TUIO.TuioPoint*)((byte*)tobj + 4)) != xp || GetTuioPointY((TUIO.TuioPoint*)((byte*)tobj + 4)) != yp || GetTuioObjectAngle(tobj) != a || GetContainerXSpeed(container) != xs || GetContainerYSpeed(container) != ys || GetTuioObjectRotationSpeed(tobj) != rs || GetContainerMotionAccel(container) != ma || GetTuioObjectRotationAccel(tobj) != ra)
        {
            frameObject = NewTuioObject(GetSessionTime(), si, sym, xp, yp, a);
            UpdateTuioObject(frameObject, xp, yp, a, xs, ys, rs, ma, ra);
        }
        UnlockObjectList(client);
        if (frameObject != null)
        {
            PushBackValue((byte*)client + 48, AllocateObjectNodeMemory(1u, 0), (int)frameObject);
        }
    }

    internal static void LockContainerList(TUIO.TuioClient* client, bool cursors)
    {
        if (cursors)
        {
            LockCursorList(client);
        }
        else
        {
            LockObjectList(client);
        }
    }

    internal static void UnlockContainerList(TUIO.TuioClient* client, bool cursors)
    {
        if (cursors)
        {
            UnlockCursorList(client);
        }
        else
        {
            UnlockObjectList(client);
        }
    }

    /// <summary>
    /// Commits a frame as TUIO 1.1 does. A newer frame takes the session time as its time; an older
    /// one, unless more than 100 frames back, is late and dropped. Containers missing from the
    /// alive list are removed, then each staged add, update and remove is applied and told to the
    /// listeners, and last the frame itself.
    /// </summary>
    internal static void ProcessFrameSequence(TUIO.TuioClient* client, int fseq, bool cursors)
    {
        // Cursors use list 24, alive ids 40 and staging 56; objects use 16, 32 and 48. So list +
        // 16 reaches the alive list and list + 32 the staging list.
        byte* list = (byte*)client + (cursors ? 24 : 16);
        byte* frame = list + 32;
        int* currentFrame = IntFieldAt(client, 64);
        TUIO.TuioTime* currentTime = (TUIO.TuioTime*)((byte*)client + 68);
        bool lateFrame = false;
        *(TUIO.TuioTime*)((byte*)client + 80) = GetSessionTime();
        // Only positive frame numbers are checked for lateness. Without one, the frame time moves
        // only after more than 100 ms, and the frame number is kept.
        if (fseq > 0)
        {
            if (fseq > *currentFrame)
            {
                *currentTime = *(TUIO.TuioTime*)((byte*)client + 80);
            }
            // With current frame 500: 450 is 50 back and dropped as late, 350 is 150 back and
            // accepted with the old time, and 500 is accepted without a new time.
            if (fseq >= *currentFrame || *currentFrame - fseq > 100)
            {
                *currentFrame = fseq;
            }
            else
            {
                lateFrame = true;
            }
        }
        else if (GetTuioTimeTotalMilliseconds((TUIO.TuioTime*)((byte*)client + 80)) - GetTuioTimeTotalMilliseconds(currentTime) > 100)
        {
            *currentTime = *(TUIO.TuioTime*)((byte*)client + 80);
        }
        if (!lateFrame)
        {
            // Each committed container missing from the alive list gets status 4 and the frame
            // time, and the live container itself joins the staging list; no node is erased during
            // this walk.
            LockContainerList(client, cursors);
            int head = *(int*)list;
            for (int node = *(int*)head; node != head; node = *(int*)node)
            {
                void* container = (void*)*IntFieldAt((void*)node, 8);
                if (!ContainsValue(list + 16, GetContainerSessionId((TUIO.TuioContainer*)container)))
                {
                    RemoveTuioContainer(container, *currentTime);
                    PushBackValue(frame, AllocateContainerNode(cursors), (int)container);
                }
            }
            UnlockContainerList(client, cursors);
            // Staged entries run in list order, so this frame's set entries come before the
            // removals added above.
            int frameHead = *(int*)frame;
            for (int node = *(int*)frameHead; node != frameHead; node = *(int*)node)
            {
                CommitFrameContainer(client, (TUIO.TuioContainer*)*IntFieldAt((void*)node, 8), cursors);
            }
            // The frame event reaches each listener after all container events.
            for (int listeners = *(int*)((byte*)client + 8), node = *(int*)listeners; node != listeners; node = *(int*)node)
            {
                ProcessFrame((AppContainer*)*IntFieldAt((void*)node, 8), *currentTime);
            }
        }
        else
        {
            // A late frame frees its staged copies without events and leaves the committed lists
            // unchanged.
            int frameHead = *(int*)frame;
            for (int node = *(int*)frameHead; node != frameHead; node = *(int*)node)
            {
                FreeTuioContainer((void*)*IntFieldAt((void*)node, 8));
            }
        }
        // Both paths empty the staging list for the next frame.
        ClearNodeList(frame);
    }

    internal static void* AllocateContainerNode(bool cursors)
    {
        return cursors ? (void*)AllocateCursorNodeMemory(1u, 0) : AllocateObjectNodeMemory(1u, 0);
    }

    internal static bool ContainsValue(void* list, int value)
    {
        // Linear search comparing the int at each node's offset 8; used on the alive id lists.
        int head = *(int*)list;
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            if (*IntFieldAt((void*)node, 8) == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies one staged container: a removed one leaves the list, an added one joins it as a new
    /// container at the frame time, and any other updates its counterpart. Staged copies are freed.
    /// </summary>
    internal static void CommitFrameContainer(TUIO.TuioClient* client, TUIO.TuioContainer* staged, bool cursors)
    {
        byte* list = (byte*)client + (cursors ? 24 : 16);
        TUIO.TuioTime currentTime = *(TUIO.TuioTime*)((byte*)client + 68);
        int si = GetContainerSessionId(staged);
        float xp = GetTuioPointX((TUIO.TuioPoint*)((byte*)staged + 4)), yp = GetTuioPointY((TUIO.TuioPoint*)((byte*)staged + 4));
        // kind is the event sent to listeners: 0 add, 1 update, 2 remove.
        int kind = 1;
        TUIO.TuioContainer* container;
        LockContainerList(client, cursors);
        // Status 4 is set only by the removal walk in ProcessFrameSequence, so here staged is the
        // live container itself.
        if (GetContainerStatus(staged) == 4)
        {
            kind = 2;
            container = staged;
            EraseNode(list, FindSessionNode(list, si));
            // If the removed cursor held the max id, the max is recomputed over the remaining
            // cursors; an empty list leaves -1.
            if (cursors && GetTuioCursorId((TUIO.TuioCursor*)staged) == *IntFieldAt(client, 76))
            {
                *IntFieldAt(client, 76) = -1;
                for (int head = *(int*)list, node = *(int*)head; node != head; node = *(int*)node)
                {
                    *IntFieldAt(client, 76) = Math.Max(*IntFieldAt(client, 76), GetTuioCursorId((TUIO.TuioCursor*)*IntFieldAt((void*)node, 8)));
                }
            }
        }
        else if (GetContainerStatus(staged) == 0)
        {
            kind = 0;
            // The committed container is created at the frame time; cursors get an id from
            // NextCursorId, and objects copy the symbol and angle from the staged entry.
            container = cursors
                ? (TUIO.TuioContainer*)NewTuioCursor(currentTime, si, NextCursorId(client), xp, yp)
                : (TUIO.TuioContainer*)NewTuioObject(currentTime, si, GetTuioObjectSymbolId((TUIO.TuioObject*)staged), xp, yp, GetTuioObjectAngle((TUIO.TuioObject*)staged));
            PushBackValue(list, AllocateContainerNode(cursors), (int)container);
        }
        else
        {
            container = (TUIO.TuioContainer*)FindSessionContainer(list, si);
            // If the position changed on an axis whose sent speed is 0, speeds are derived from
            // the path. For example, x from 0.4 to 0.5 with xs 0 takes this branch; otherwise the
            // sent values are used.
            if ((xp != GetTuioPointX((TUIO.TuioPoint*)((byte*)container + 4)) && GetContainerXSpeed(staged) == 0f) || (yp != GetTuioPointY((TUIO.TuioPoint*)((byte*)container + 4)) && GetContainerYSpeed(staged) == 0f))
            {
                if (cursors)
                {
                    UpdateTuioContainer(container, currentTime, xp, yp);
                }
                else
                {
                    UpdateTuioObject((TUIO.TuioObject*)container, currentTime, xp, yp, GetTuioObjectAngle((TUIO.TuioObject*)staged));
                }
            }
            else if (cursors)
            {
                UpdateTuioContainer(container, currentTime, xp, yp, GetContainerXSpeed(staged), GetContainerYSpeed(staged), GetContainerMotionAccel(staged));
            }
            else
            {
                TUIO.TuioObject* tobj = (TUIO.TuioObject*)staged;
                UpdateTuioObject((TUIO.TuioObject*)container, currentTime, xp, yp, GetTuioObjectAngle(tobj), GetContainerXSpeed(staged), GetContainerYSpeed(staged), GetTuioObjectRotationSpeed(tobj), GetContainerMotionAccel(staged), GetTuioObjectRotationAccel(tobj));
            }
        }
        // The lock is released before the listeners run.
        UnlockContainerList(client, cursors);
        for (int head = *(int*)((byte*)client + 8), node = *(int*)head; node != head; node = *(int*)node)
        {
            AppContainer* listener = (AppContainer*)*IntFieldAt((void*)node, 8);
            if (cursors)
            {
                ProcessCursorEvent(listener, (TUIO.TuioCursor*)container, kind);
            }
            else
            {
                ProcessObjectEvent(listener, (TUIO.TuioObject*)container, kind);
            }
        }
        // For a removal the staged entry is the live container, so listeners cannot use its
        // pointer after their event.
        FreeTuioContainer(staged);
    }

    /// <summary>
    /// A new cursor takes the next id, or the lowest free one while ids up to the max are in use
    /// by fewer cursors than that.
    /// </summary>
    internal static int NextCursorId(TUIO.TuioClient* client)
    {
        byte* list = (byte*)client + 24;
        // The count is taken before the new cursor is added.
        int id = (int)GetCursorListSize((std.CursorList*)list);
        // Empty list: count 0 is above -1, so id 0 becomes the max. Ids 0 and 1 (max 1), count 2:
        // id 2 becomes the max. Ids 0 and 2 (max 2), count 2: the search finds the free id 1 and
        // leaves the max.
        if (id <= *IntFieldAt(client, 76))
        {
            id = 0;
            while (FindCursorId(list, id))
            {
                id++;
            }
            return id;
        }
        *IntFieldAt(client, 76) = id;
        return id;
    }

    internal static bool FindCursorId(void* list, int id)
    {
        int head = *(int*)list;
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            if (GetTuioCursorId((TUIO.TuioCursor*)*IntFieldAt((void*)node, 8)) == id)
            {
                return true;
            }
        }
        return false;
    }
}
