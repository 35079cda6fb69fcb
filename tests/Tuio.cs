/*
 * Encodes OSC messages and bundles in the layout TUIO uses, either to send them to a loopback UDP
 * port or to copy them into native memory for direct parsing. Message and Alive build the argument
 * data. Bundle wraps finished messages, or other bundles, with size prefixes. CursorFrame puts
 * these together into one full cursor frame. WaitFor lets tests poll for state that a background
 * receiver changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Builds TUIO packets (OSC messages and bundles) and sends them over UDP.
/// </summary>
internal static unsafe class Tuio
{
    private static void Padded(List<byte> bytes, string text)
    {
        bytes.AddRange(Encoding.ASCII.GetBytes(text));
        // The do-while always appends at least one zero, so text whose length is already a
        // multiple of 4 still ends in a terminator: "fseq" becomes 8 bytes and "/a" becomes 4.
        // Padding uses the list's whole count, so the list must start aligned.
        do bytes.Add(0); while (bytes.Count % 4 != 0);
    }

    internal static byte[] Message(string address, params object[] args)
    {
        var bytes = new List<byte>();
        Padded(bytes, address);
        var tags = new StringBuilder(",");
        var data = new List<byte>();
        foreach (object arg in args)
        {
            if (arg is string text) { tags.Append('s'); Padded(data, text); continue; }
            // Any argument that is neither string nor int is unboxed as float, so a boxed double
            // or other type throws InvalidCastException.
            byte[] word = arg is int i ? BitConverter.GetBytes(i) : BitConverter.GetBytes((float)arg);
            // BitConverter gives host byte order. Reversing gives OSC's big-endian order on a
            // little-endian host.
            Array.Reverse(word);
            tags.Append(arg is int ? 'i' : 'f');
            data.AddRange(word);
        }
        Padded(bytes, tags.ToString());
        bytes.AddRange(data);
        return bytes.ToArray();
    }

    internal static byte[] Bundle(params byte[][] elements)
    {
        var bytes = new List<byte>(Encoding.ASCII.GetBytes("#bundle\0"));
        // This 8-byte time tag of value 1 is OSC's "immediately".
        bytes.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 });
        foreach (byte[] element in elements)
        {
            // Each element gets a big-endian 4-byte length prefix. An element can itself be a
            // bundle, which gives nested bundles.
            byte[] size = BitConverter.GetBytes(element.Length);
            Array.Reverse(size);
            bytes.AddRange(size);
            bytes.AddRange(element);
        }
        return bytes.ToArray();
    }

    /// <summary>
    /// One /tuio/2Dcur frame: alive ids, a set (id, x, y) per cursor with no speeds, fseq.
    /// </summary>
    internal static byte[] CursorFrame(int fseq, int[] alive, params float[][] sets)
    {
        // Alive returns an object[], which C# passes as the params array itself, so the ids become
        // separate arguments after "alive".
        var elements = new List<byte[]> { Message("/tuio/2Dcur", Alive(alive)) };
        foreach (float[] set in sets)
            elements.Add(Message("/tuio/2Dcur", "set", (int)set[0], set[1], set[2], 0f, 0f, 0f));
        elements.Add(Message("/tuio/2Dcur", "fseq", fseq));
        return Bundle(elements.ToArray());
    }

    internal static object[] Alive(int[] ids)
    {
        var args = new List<object> { "alive" };
        foreach (int id in ids) args.Add(id);
        return args.ToArray();
    }

    internal static void Send(int port, byte[] packet)
    {
        // A new UdpClient is used for each packet and disposed right after sending to 127.0.0.1.
        using (var udp = new UdpClient()) udp.Send(packet, packet.Length, "127.0.0.1", port);
    }

    /// <summary>
    /// The packet copied to the CRT heap, where the native code can read it.
    /// </summary>
    internal static sbyte* Native(byte[] packet)
    {
        sbyte* data = (sbyte*)Module1.@new((uint)packet.Length);
        // The bytes are copied one at a time into memory from Module1.@new, where the native
        // parser reads them.
        for (int i = 0; i < packet.Length; i++) data[i] = (sbyte)packet[i];
        return data;
    }

    internal static void WaitFor(Func<bool> condition)
    {
        // Polls up to 300 times, 20 ms apart, for about 6 seconds. The final check throws
        // TimeoutException if the condition still fails.
        for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(20);
        if (!condition()) throw new TimeoutException();
    }
}
