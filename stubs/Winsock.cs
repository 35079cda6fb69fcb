// Stand-in for the Winsock 2 calls, over System.Net.Sockets, for Mono on Linux.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

/// <summary>sockaddr_in: family (2) at 0; port at 2 and IPv4 address at 4, both big-endian.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct sockaddr { }
/// <summary>uint fd_count at 0, uint fd_array[64] at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 260)] internal struct fd_set { }
/// <summary>int tv_sec at 0, int tv_usec at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct timeval { }

partial class Module1
{
    /// <summary>
    /// AF_INET (2) only; SOCK_STREAM (1) with protocol 0 or 6, SOCK_DGRAM (2) with 0 or 17.
    /// Failures in this file set WSAGetLastError and return INVALID_SOCKET or SOCKET_ERROR.
    /// </summary>
    internal static unsafe uint socket(int af, int type, int protocol)
    {
        // Winsock can also create AF_INET6 (23) sockets, but here every family other than AF_INET
        // fails with WSAEAFNOSUPPORT.
        if (af != 2) return (uint)Ws.Fail(10047);
        if (type == 1 && (protocol == 0 || protocol == 6))
            return Ws.Add(() => new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp));
        if (type == 2 && (protocol == 0 || protocol == 17))
            return Ws.Add(() => new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp));
        // Types that Winsock also supports, such as SOCK_RAW (3), get WSAESOCKTNOSUPPORT here. Any
        // other protocol with a stream or datagram type gets WSAEPROTONOSUPPORT.
        return (uint)Ws.Fail(type == 1 || type == 2 ? 10043 : 10044);
    }

    /// <summary>
    /// TCP sockets get SO_REUSEADDR first, so a restarted program can bind its port at once.
    /// </summary>
    internal static unsafe int bind(uint s, sockaddr* name, int namelen)
    {
        return Ws.Run(s, socket =>
        {
            IPEndPoint endPoint = Ws.Read(name, namelen);
            // Winsock's bind sets no socket option, so this SO_REUSEADDR is added by the stub
            // alone. On Linux it lets the port be bound again while old connections are still in
            // TIME_WAIT.
            if (socket.ProtocolType == ProtocolType.Tcp)
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Bind(endPoint);
            return 0;
        });
    }

    internal static unsafe int listen(uint s, int backlog)
    {
        return Ws.Run(s, socket => { socket.Listen(backlog); return 0; });
    }

    /// <summary>
    /// The accepted socket takes the listener's blocking mode, as on Windows.
    /// </summary>
    internal static unsafe uint accept(uint s, sockaddr* addr, int* addrlen)
    {
        return (uint)Ws.Run(s, socket =>
        {
            if (addr != null && (addrlen == null || *addrlen < 16)) throw new SocketException(10014);
            Socket client = socket.Accept();
            client.Blocking = socket.Blocking;
            if (addr != null) Ws.Write((IPEndPoint)client.RemoteEndPoint, addr, addrlen);
            return (int)Ws.Add(() => client);
        });
    }

    internal static unsafe int recv(uint s, sbyte* buf, int len, int flags)
    {
        return Ws.Run(s, socket =>
        {
            byte[] data = new byte[len];
            int count = socket.Receive(data, 0, len, (SocketFlags)flags);
            Marshal.Copy(data, 0, (IntPtr)buf, count);
            return count;
        });
    }

    internal static unsafe int send(uint s, sbyte* buf, int len, int flags)
    {
        return Ws.Run(s, socket =>
        {
            byte[] data = new byte[len];
            Marshal.Copy((IntPtr)buf, data, 0, len);
            return socket.Send(data, 0, len, (SocketFlags)flags);
        });
    }

    internal static unsafe int recvfrom(uint s, sbyte* buf, int len, int flags, sockaddr* from, int* fromlen)
    {
        return Ws.Run(s, socket =>
        {
            if (from != null && (fromlen == null || *fromlen < 16)) throw new SocketException(10014);
            byte[] data = new byte[len];
            EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            int count = socket.ReceiveFrom(data, 0, len, (SocketFlags)flags, ref sender);
            Marshal.Copy(data, 0, (IntPtr)buf, count);
            if (from != null) Ws.Write((IPEndPoint)sender, from, fromlen);
            return count;
        });
    }

    internal static unsafe int closesocket(uint s)
    {
        return Ws.Run(s, socket =>
        {
            lock (Ws.Table) Ws.Table.Remove(s);
            socket.Close();
            return 0;
        });
    }

    /// <summary>
    /// FIONBIO (0x8004667E): *argp != 0 makes the socket non-blocking. Other commands fail with
    /// WSAEINVAL.
    /// </summary>
    internal static unsafe int ioctlsocket(uint s, int cmd, uint* argp)
    {
        return Ws.Run(s, socket =>
        {
            if (argp == null) throw new SocketException(10014);
            // Winsock also answers FIONREAD and SIOCATMARK, but here they fail with WSAEINVAL like
            // any unknown command.
            if (cmd == unchecked((int)0x8004667E)) socket.Blocking = *argp == 0;
            else throw new SocketException(10022);
            return 0;
        });
    }

    /// <summary>
    /// Waits until a socket in a set is ready, or the timeout passes (null: no limit). Each
    /// given set is rewritten to hold only its ready sockets. Returns the number of ready
    /// entries over all sets, 0 on timeout. nfds is ignored.
    /// </summary>
    internal static unsafe int select(int nfds, fd_set* readfds, fd_set* writefds, fd_set* exceptfds, timeval* timeout)
    {
        try
        {
            fd_set*[] sets = { readfds, writefds, exceptfds };
            var lists = new List<Socket>[3];
            for (int i = 0; i < 3; i++)
            {
                if (sets[i] == null || *(uint*)sets[i] == 0) continue;
                lists[i] = new List<Socket>();
                for (uint j = 0; j < Math.Min(*(uint*)sets[i], 64u); j++)
                    lists[i].Add(Ws.Get(((uint*)sets[i])[1 + j]));
            }
            if (lists[0] == null && lists[1] == null && lists[2] == null) throw new SocketException(10022);
            long micro = timeout == null ? -1 : ((int*)timeout)[0] * 1000000L + ((int*)timeout)[1];
            Socket.Select(lists[0], lists[1], lists[2], (int)Math.Min(Math.Max(micro, -1), int.MaxValue));
            int ready = 0;
            for (int i = 0; i < 3; i++)
            {
                if (lists[i] == null) continue;
                uint* set = (uint*)sets[i];
                uint kept = 0;
                for (uint j = 0; j < Math.Min(set[0], 64u); j++)
                    if (lists[i].Contains(Ws.Get(set[1 + j]))) set[1 + kept++] = set[1 + j];
                set[0] = kept;
                ready += (int)kept;
            }
            return ready;
        }
        catch (Exception e) { return Ws.Fail(e); }
    }

    /// <summary>This thread's last Winsock error code (e.g. WSAEWOULDBLOCK 10035).</summary>
    internal static unsafe int WSAGetLastError()
    {
        return Ws.LastError;
    }

    internal static unsafe ushort htons(ushort value)
    {
        return (ushort)IPAddress.HostToNetworkOrder((short)value);
    }

    static unsafe class Ws
    {
        internal static readonly Dictionary<uint, Socket> Table = new Dictionary<uint, Socket>();
        static uint next = 4;
        [ThreadStatic] internal static int LastError;

        internal static int Fail(int code)
        {
            LastError = code;
            return -1;
        }

        /// <summary>SocketError values are the Winsock codes; a closed socket is WSAENOTSOCK.</summary>
        internal static int Fail(Exception e)
        {
            if (e is SocketException se) return Fail((int)se.SocketErrorCode);
            return Fail(e is ObjectDisposedException ? 10038 : e is OutOfMemoryException ? 10055 : 10022);
        }

        internal static uint Add(Func<Socket> create)
        {
            try
            {
                Socket socket = create();
                lock (Table)
                {
                    uint handle = next;
                    next += 4;
                    Table.Add(handle, socket);
                    return handle;
                }
            }
            catch (Exception e) { return (uint)Fail(e); }
        }

        internal static Socket Get(uint s)
        {
            lock (Table)
                if (Table.TryGetValue(s, out Socket socket)) return socket;
            throw new SocketException(10038);
        }

        internal static int Run(uint s, Func<Socket, int> call)
        {
            try { return call(Get(s)); }
            catch (Exception e) { return Fail(e); }
        }

        internal static IPEndPoint Read(sockaddr* name, int namelen)
        {
            byte* p = (byte*)name;
            if (p == null || namelen < 16) throw new SocketException(10014);
            if (*(ushort*)p != 2) throw new SocketException(10047);
            return new IPEndPoint(new IPAddress(new[] { p[4], p[5], p[6], p[7] }), p[2] << 8 | p[3]);
        }

        internal static void Write(IPEndPoint endPoint, sockaddr* name, int* namelen)
        {
            byte* p = (byte*)name;
            byte[] address = endPoint.Address.MapToIPv4().GetAddressBytes();
            for (int i = 0; i < 16; i++) p[i] = 0;
            *(ushort*)p = 2;
            p[2] = (byte)(endPoint.Port >> 8);
            p[3] = (byte)endPoint.Port;
            for (int i = 0; i < 4; i++) p[4 + i] = address[i];
            *namelen = 16;
        }
    }
}
