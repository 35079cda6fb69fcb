// Stand-in for the MSVC CRT heap, memory, string and time calls, for Mono on Linux.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

partial class Module1
{
    /// <summary>
    /// Returns a block of at least size bytes, zero-filled, from a heap that lies wholly below
    /// 2 GiB, so its address fits the 32-bit ints callers keep. Throws OutOfMemoryException when
    /// the region cannot be mapped or is full.
    /// </summary>
    internal static unsafe void* @new(uint size)
    {
        return CrtHeap.Allocate(size);
    }

    /// <summary>
    /// Frees a block from @new for reuse. null does nothing; any other pointer not from @new, or
    /// one already deleted, throws InvalidOperationException.
    /// </summary>
    internal static unsafe void delete(void* pointer)
    {
        CrtHeap.Free(pointer);
    }

    /// <summary>
    /// Overlapping ranges are allowed. This is libc memmove: Mono's Buffer.MemoryCopy gets
    /// overlap wrong.
    /// </summary>
    internal static unsafe void* memmove(void* dest, void* src, uint count)
    {
        CrtHeap.Move((IntPtr)dest, (IntPtr)src, (UIntPtr)count);
        return dest;
    }

    internal static unsafe int strcpy_s(sbyte* dest, uint size, sbyte* src)
    {
        if (dest == null || size == 0) return 22;
        if (src == null) { dest[0] = 0; return 22; }
        uint length = CrtHeap.Length(src, uint.MaxValue);
        if (length >= size) { dest[0] = 0; return 34; }
        memmove(dest, src, length + 1);
        return 0;
    }

    internal static unsafe int strcat_s(sbyte* dest, uint size, sbyte* src)
    {
        return strncat_s(dest, size, src, uint.MaxValue - 1);
    }

    /// <summary>
    /// Appends at most count characters of src. count == uint.MaxValue (_TRUNCATE) appends what
    /// fits and returns STRUNCATE (80) when it had to cut. Errors: EINVAL (22) for null arguments,
    /// size 0 or an unterminated dest; ERANGE (34) when the result would not fit. On an error
    /// with a usable dest, dest[0] becomes 0.
    /// </summary>
    internal static unsafe int strncat_s(sbyte* dest, uint size, sbyte* src, uint count)
    {
        if (dest == null || size == 0) return 22;
        uint used = CrtHeap.Length(dest, size);
        if ((src == null && count != 0) || used == size) { dest[0] = 0; return 22; }
        uint length = CrtHeap.Length(src, count), room = size - used - 1;
        bool truncated = length > room;
        if (truncated)
        {
            if (count != uint.MaxValue) { dest[0] = 0; return 34; }
            length = room;
        }
        memmove(dest + used, src, length);
        dest[used + length] = 0;
        return truncated ? 80 : 0;
    }

    /// <summary>
    /// The local-time text "Wed Jan 02 02:03:55 1980\n" in one shared 26-byte buffer (below
    /// 2 GiB) that each call overwrites. null for a null pointer or a time before 1970 or after
    /// the year 3000.
    /// </summary>
    internal static unsafe sbyte* _ctime64(long* time)
    {
        if (time == null || *time < 0 || *time > 32535215999L) return null;
        DateTime local = DateTimeOffset.FromUnixTimeSeconds(*time).LocalDateTime;
        string text = local.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture) + "\n";
        sbyte* buffer = CrtHeap.CtimeBuffer();
        for (int i = 0; i < 25; i++) buffer[i] = (sbyte)text[i];
        buffer[25] = 0;
        return buffer;
    }

    /// <summary>
    /// A size-class heap in one mmap'd region below 2 GiB. Each block is 16 << k bytes with an
    /// 8-byte header (class, live/free mark); freed blocks go on their class's free list.
    /// </summary>
    static unsafe class CrtHeap
    {
        [DllImport("libc")] static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);
        [DllImport("libc")] static extern int munmap(IntPtr addr, UIntPtr length);
        [DllImport("libc")] static extern IntPtr memset(IntPtr s, int c, UIntPtr n);
        [DllImport("libc", EntryPoint = "memmove")] internal static extern IntPtr Move(IntPtr dest, IntPtr src, UIntPtr n);
        [DllImport("libc")] internal static extern sbyte* strstr(sbyte* str, sbyte* subStr);

        const int Live = 0x4C495645, Dead = 0x44454144;
        static readonly object gate = new object();
        static readonly int[] freeLists = new int[27];
        static byte* start, bump, end;
        static sbyte* ctimeBuffer;

        /// <summary>
        /// Asks for 768 MiB at 0x10000000, below the 1-2 GiB window where Mono puts its own
        /// MAP_32BIT code; failing that, 512 MiB anywhere below 2 GiB through MAP_32BIT.
        /// </summary>
        static void Map()
        {
            // PROT_READ | PROT_WRITE; MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE (| MAP_32BIT)
            foreach (var (hint, size, flags) in new[] { (0x10000000L, 0x30000000L, 0x4022), (0L, 0x20000000L, 0x4062) })
            {
                IntPtr p = mmap((IntPtr)hint, (UIntPtr)(ulong)size, 3, flags, -1, IntPtr.Zero);
                if ((long)p == -1) continue;
                if ((hint == 0 || (long)p == hint) && (long)p + size <= 0x80000000L)
                {
                    start = bump = (byte*)p;
                    end = start + size;
                    return;
                }
                munmap(p, (UIntPtr)(ulong)size);
            }
            throw new OutOfMemoryException("@new: could not map a heap region below 2 GiB; blocks must have 32-bit addresses.");
        }

        internal static void* Allocate(uint size)
        {
            int k = 0;
            while ((16UL << k) < (ulong)size + 8) k++;
            if (k >= freeLists.Length) throw new OutOfMemoryException("@new: " + size + " bytes is larger than the heap.");
            byte* block;
            lock (gate)
            {
                if (start == null) Map();
                if (freeLists[k] != 0)
                {
                    block = (byte*)freeLists[k];
                    freeLists[k] = *(int*)(block + 8);
                    memset((IntPtr)(block + 8), 0, (UIntPtr)size);
                }
                else
                {
                    if (end - bump < (16L << k)) throw new OutOfMemoryException("@new: the heap below 2 GiB is full.");
                    block = bump;
                    bump += 16L << k;
                }
                ((int*)block)[0] = k;
                ((int*)block)[1] = Live;
            }
            return block + 8;
        }

        internal static void Free(void* pointer)
        {
            if (pointer == null) return;
            byte* block = (byte*)pointer - 8;
            lock (gate)
            {
                if (block < start || block >= bump || ((int*)block)[1] != Live)
                    throw new InvalidOperationException("delete: the pointer was not returned by @new or was already deleted.");
                int k = ((int*)block)[0];
                ((int*)block)[1] = Dead;
                *(int*)(block + 8) = freeLists[k];
                freeLists[k] = (int)block;
            }
        }

        internal static sbyte* CtimeBuffer()
        {
            lock (gate)
            {
                if (ctimeBuffer == null) ctimeBuffer = (sbyte*)Allocate(26);
                return ctimeBuffer;
            }
        }

        /// <summary>strnlen: characters before the terminator, at most max.</summary>
        internal static uint Length(sbyte* s, uint max)
        {
            uint n = 0;
            while (n < max && s[n] != 0) n++;
            return n;
        }
    }
}
