using System;

internal unsafe partial class Module1
{
    internal static int ReadBigEndian(sbyte* p)
    {
        byte* b = (byte*)p;
        return b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3];
    }

    internal static int GetBundleElementSize(osc.ReceivedBundleElement* element)
    {
        return ReadBigEndian((sbyte*)*(int*)element);
    }

    /// <summary>
    /// Checks a message as oscpack does: a padded address pattern, then either nothing or a type
    /// tag string that starts with ',' and whose arguments all lie within size. A message without
    /// type tags or with an empty tag string has no arguments (all three pointers zero).
    /// </summary>
    internal static void ParseReceivedMessage(osc.ReceivedMessage* message, sbyte* data, uint size)
    {
        if (size == 0u)
        {
            RaiseException("malformed OSC message: zero length messages not permitted");
        }
        if ((size & 3u) != 0u)
        {
            RaiseException("malformed OSC message: message size must be multiple of four");
        }
        sbyte* end = data + size;
        sbyte* typeTags = SkipPaddedStringBounded(data, end);
        if (typeTags == null)
        {
            RaiseException("malformed OSC message: unterminated address pattern");
        }
        *IntFieldAt(message, 4) = 0;
        *IntFieldAt(message, 8) = 0;
        *IntFieldAt(message, 12) = 0;
        if (typeTags == end)
        {
            return;
        }
        if (*typeTags != ',')
        {
            RaiseException("malformed OSC message: type tags not present");
        }
        if (typeTags[1] == 0)
        {
            return;
        }
        sbyte* argument = SkipPaddedStringBounded(typeTags, end);
        if (argument == null)
        {
            RaiseException("malformed OSC message: type tags were not terminated");
        }
        *IntFieldAt(message, 4) = (int)(typeTags + 1);
        *IntFieldAt(message, 12) = (int)argument;
        sbyte* tag = typeTags + 1;
        for (; *tag != 0; tag++)
        {
            argument = SkipArgument(*tag, argument, end);
            if (argument == null)
            {
                RaiseException("malformed OSC message: arguments exceed message size");
            }
        }
        *IntFieldAt(message, 8) = (int)tag;
    }

    /// <summary>
    /// The position after one argument of the given type, or null when it passes end. An unknown
    /// tag raises.
    /// </summary>
    internal static sbyte* SkipArgument(sbyte tag, sbyte* argument, sbyte* end)
    {
        switch ((char)tag)
        {
            case 'T':
            case 'F':
            case 'N':
            case 'I':
                return argument;
            case 'i':
            case 'f':
            case 'c':
            case 'r':
            case 'm':
                return argument + 4 <= end ? argument + 4 : null;
            case 'h':
            case 't':
            case 'd':
                return argument + 8 <= end ? argument + 8 : null;
            case 's':
            case 'S':
                return SkipPaddedStringBounded(argument, end);
            case 'b':
                if (argument + 4 > end)
                {
                    return null;
                }
                argument += 4 + (int)RoundUpToFourBytes((uint)ReadBigEndian(argument));
                return argument <= end ? argument : null;
        }
        RaiseException("malformed OSC message: unknown type tag");
        return null;
    }

    /// <summary>
    /// Checks a bundle as oscpack does: "#bundle", a time tag, then elements each led by a
    /// big-endian size that is a multiple of four, filling the packet exactly. Counts them at 8.
    /// </summary>
    internal static void ParseReceivedBundle(osc.ReceivedBundle* bundle, sbyte* data, uint size)
    {
        if (size < 16u)
        {
            RaiseException("malformed OSC bundle: packet too short for bundle");
        }
        if ((size & 3u) != 0u)
        {
            RaiseException("malformed OSC bundle: bundle size must be multiple of four");
        }
        if (new string(data, 0, 8) != "#bundle\0")
        {
            RaiseException("malformed OSC bundle: bad bundle address pattern");
        }
        sbyte* end = data + size;
        *(int*)bundle = (int)(data + 8);
        *IntFieldAt(bundle, 4) = (int)end;
        sbyte* p = data + 16;
        while (p < end)
        {
            if (p + 4 > end)
            {
                RaiseException("malformed OSC bundle: packet too short for elementSize");
            }
            int elementSize = ReadBigEndian(p);
            if ((elementSize & 3) != 0 || elementSize < 0)
            {
                RaiseException("malformed OSC bundle: bundle element size must be multiple of four");
            }
            p += 4 + elementSize;
            if (p > end)
            {
                RaiseException("malformed OSC bundle: packet too short for bundle element");
            }
            *IntFieldAt(bundle, 8) += 1;
        }
    }

    /// <summary>
    /// Steps over the current argument by its type tag.
    /// </summary>
    internal static void AdvanceArgumentIterator(osc.ReceivedMessageArgumentIterator* iterator)
    {
        sbyte* tag = (sbyte*)*(int*)iterator;
        sbyte* argument = (sbyte*)*IntFieldAt(iterator, 4);
        *IntFieldAt(iterator, 4) = (int)SkipArgument(*tag, argument, (sbyte*)int.MaxValue);
        *(int*)iterator = (int)(tag + 1);
    }

    internal static osc.ReceivedMessageArgumentStream* InitArgumentStream(osc.ReceivedMessageArgumentStream* args, osc.ReceivedMessage* message)
    {
        GetArgumentsBegin(message, (osc.ReceivedMessageArgumentIterator*)args);
        GetArgumentsEnd(message, (osc.ReceivedMessageArgumentIterator*)((byte*)args + 8));
        return args;
    }

    /// <summary>
    /// The next argument's data; a missing argument or one of another type raises.
    /// </summary>
    internal static sbyte* ReadArgument(osc.ReceivedMessageArgumentStream* args, char type)
    {
        if (IsArgumentStreamAtEnd(args))
        {
            RaiseException("error parsing TUIO message: missing argument");
        }
        osc.ReceivedMessageArgument* argument = GetArgumentPointer((osc.ReceivedMessageArgumentIterator*)args);
        if (*(sbyte*)*(int*)argument != type)
        {
            RaiseException("error parsing TUIO message: wrong argument type");
        }
        sbyte* data = GetArgumentData(argument);
        AdvanceArgumentIterator((osc.ReceivedMessageArgumentIterator*)args);
        return data;
    }

    internal static int ReadInt32Argument(osc.ReceivedMessageArgumentStream* args)
    {
        return ReadBigEndian(ReadArgument(args, 'i'));
    }

    internal static float ReadFloatArgument(osc.ReceivedMessageArgumentStream* args)
    {
        int bits = ReadBigEndian(ReadArgument(args, 'f'));
        return *(float*)&bits;
    }

    /// <summary>
    /// A UDP socket bound to the endpoint, listened to by listener through its own multiplexer.
    /// The socket keeps its Winsock handle at 4. A failed bind raises.
    /// </summary>
    internal static UdpListeningReceiveSocket* InitListeningSocket(UdpListeningReceiveSocket* udp, IpEndpointName* endpoint, PacketListener* listener)
    {
        uint handle = socket(2, 2, 17);
        *(int*)udp = 0;
        *IntFieldAt(udp, 4) = (int)handle;
        if (BindSocket(handle, endpoint) != 0)
        {
            closesocket(handle);
            RaiseException("unable to bind udp socket");
        }
        int multiplexer = (int)@new(20u);
        InitializeEmpty((std.EmptyPointerBuffer*)multiplexer, null);
        *IntFieldAt((void*)multiplexer, 16) = 0;
        *IntFieldAt(udp, 8) = multiplexer;
        *IntFieldAt(udp, 12) = (int)listener;
        AttachSocketListener((SocketReceiveMultiplexer*)((byte*)udp + 8), (UdpSocket*)udp, listener);
        return udp;
    }

    /// <summary>
    /// Binds to the endpoint through a sockaddr_in, whose port and address are big-endian.
    /// </summary>
    internal static int BindSocket(uint handle, IpEndpointName* endpoint)
    {
        sockaddr* address = (sockaddr*)@new((uint)sizeof(sockaddr));
        *(long*)address = 0L;
        *(long*)((byte*)address + 8) = 0L;
        *(ushort*)address = 2;
        *(ushort*)((byte*)address + 2) = htons((ushort)*IntFieldAt(endpoint, 4));
        *IntFieldAt(address, 4) = ReadBigEndian((sbyte*)endpoint);
        int result = bind(handle, address, 16);
        @delete(address);
        return result;
    }

    /// <summary>
    /// The multiplexer points at its implementation: a vector of (listener, socket) pairs at 0 and
    /// the break flag at 16.
    /// </summary>
    internal static void AttachSocketListener(SocketReceiveMultiplexer* multiplexer, UdpSocket* udp, PacketListener* listener)
    {
        std.IntVector* pairs = (std.IntVector*)*(int*)multiplexer;
        if (*IntFieldAt(pairs, 4) == *IntFieldAt(pairs, 8))
        {
            uint size = (uint)((*IntFieldAt(pairs, 4) - *(int*)pairs) / 8);
            uint capacity = GrowPointerCapacity(pairs, size + 1u);
            std.Handle* allocator = (std.Handle*)((byte*)pairs + AllocatorOffset);
            std.IntVectorElement* buffer = AllocatePointerSlots(allocator, capacity);
            CopyRecordRangeAlloc((std.IntVectorElement*)*(int*)pairs, (std.IntVectorElement*)*IntFieldAt(pairs, 4), buffer, allocator);
            FreeBuffer(pairs);
            *(int*)pairs = (int)buffer;
            *IntFieldAt(pairs, 4) = (int)buffer + (int)size * 8;
            *IntFieldAt(pairs, 8) = (int)buffer + (int)capacity * 8;
        }
        int* pair = (int*)*IntFieldAt(pairs, 4);
        pair[0] = (int)listener;
        pair[1] = (int)udp;
        *IntFieldAt(pairs, 4) += 8;
    }

    /// <summary>
    /// Waits on every attached socket for up to 50 ms at a time and hands each datagram to the
    /// socket's listener, the TuioClient, until the break flag is set.
    /// </summary>
    internal static void RunMultiplexer(SocketReceiveMultiplexer* multiplexer)
    {
        int* impl = (int*)*(int*)multiplexer;
        fd_set* ready = (fd_set*)@new((uint)sizeof(fd_set));
        timeval* timeout = (timeval*)@new((uint)sizeof(timeval));
        sbyte* buffer = (sbyte*)@new(65536u);
        while (impl[4] == 0)
        {
            uint* fds = (uint*)ready;
            fds[0] = 0u;
            for (int pair = impl[0]; pair != impl[1] && fds[0] < 64u; pair += 8)
            {
                fds[++fds[0]] = (uint)*IntFieldAt((void*)*IntFieldAt((void*)pair, 4), 4);
            }
            *(int*)timeout = 0;
            *IntFieldAt(timeout, 4) = 50000;
            if (select(0, ready, null, null, timeout) > 0)
            {
                for (int pair = impl[0]; pair != impl[1]; pair += 8)
                {
                    uint handle = (uint)*IntFieldAt((void*)*IntFieldAt((void*)pair, 4), 4);
                    for (uint i = 1u; i <= fds[0]; i++)
                    {
                        int size = fds[i] == handle ? recvfrom(handle, buffer, 65536, 0, null, null) : 0;
                        if (size > 0)
                        {
                            ProcessTuioPacket((TUIO.TuioClient*)*(int*)pair, buffer, size);
                        }
                    }
                }
            }
        }
        @delete(buffer);
        @delete(timeout);
        @delete(ready);
    }

    /// <summary>
    /// Safe from another thread: Run sees the flag within its next wait.
    /// </summary>
    internal static void BreakMultiplexer(SocketReceiveMultiplexer* multiplexer)
    {
        *IntFieldAt((void*)*(int*)multiplexer, 16) = 1;
    }

    internal static void FreeListeningSocket(UdpListeningReceiveSocket* udp)
    {
        closesocket((uint)*IntFieldAt(udp, 4));
        FreeBuffer((std.IntVector*)*IntFieldAt(udp, 8));
        @delete((void*)*IntFieldAt(udp, 8));
        @delete(udp);
    }
}
