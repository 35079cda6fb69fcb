/*
 * Provides byte-offset helpers for a native program: narrow and wide string objects, two growable
 * arrays (64-byte cursors and 28-byte strings), scanning of received OSC packets, bounded C-buffer
 * copies, a few socket and TUIO client field reads, and the Windows Forms entry point. A narrow
 * string keeps 16 bytes at offset 0 that hold either the characters inline or a heap pointer, with
 * its size at 16 and capacity at 20. A vector keeps first, last and end-of-storage pointers at 0,
 * 4 and 8. Push-back grows the storage when it is full, constructs the new element at last, then
 * advances last by one element size. Freeing destroys the elements in [first, last), deletes the
 * buffer and zeroes the three pointers.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Offsets inside a 28-byte string object. The 16 bytes before the size field hold the inline
    /// characters, or the heap pointer once capacity reaches 16.
    /// </summary>
    private const int StringSizeOffset = 16;
    private const int StringCapacityOffset = 20;
    /// <summary>
    /// Byte size of one cursor element. Counts divide pointer differences by it, so 192 bytes
    /// between first and last means 3 cursors.
    /// </summary>
    private const int CursorSize = 64;
    private const int StringObjectSize = 28;
    /// <summary>
    /// Offset of the allocator in both vector types, placed after the first, last and
    /// end-of-storage pointers at 0, 4 and 8.
    /// </summary>
    private const int AllocatorOffset = 12;

    /// <summary>
    /// Returns the address of the 32-bit field at a byte offset inside obj. Pointers are read
    /// through it as int, so these layouts take pointers to be 4 bytes wide.
    /// </summary>
    private static int* IntFieldAt(void* obj, int offset)
    {
        return (int*)((byte*)obj + offset);
    }

    internal static sbyte* MoveBytes(sbyte* first1, sbyte* first2, uint count)
    {
        // memmove copes with overlapping source and destination ranges, unlike a plain byte copy.
        return (sbyte*)memmove((void*)first1, (void*)first2, count);
    }

    internal static void CopyByte(sbyte* left, sbyte* right)
    {
        *left = *right;
    }

    internal static sbyte* GetArgumentData(osc.ReceivedMessageArgument* argument)
    {
        // Reads the 32-bit value at offset 4 of the argument as a character pointer.
        // GetArgumentBuffer below reads the same field.
        return (sbyte*)*IntFieldAt(argument, 4);
    }

    internal static sbyte* GetArgumentBuffer(osc.ReceivedMessageArgument* argument)
    {
        return (sbyte*)*IntFieldAt(argument, 4);
    }

    internal static bool ArgumentIteratorNotEqual(osc.ReceivedMessageArgumentIterator* lhs, osc.ReceivedMessageArgumentIterator* rhs)
    {
        // Iterators are compared only by their first 32-bit word, their current position.
        return *(int*)lhs != *(int*)rhs;
    }

    internal static std.ios_base* ConfigureStream(std.ios_base* iosbase)
    {
        // hexadecimal output within the base field
        SetIosFlags(iosbase, 0x800, 0xE00);
        return iosbase;
    }

    internal static sbyte* FormatTime64(long* time)
    {
        return _ctime64(time);
    }

    internal static void ReleaseString(std.@string* str)
    {
        // A capacity of 16 or more means offset 0 holds a heap pointer that is deleted. A smaller
        // capacity means the characters sit inline and nothing is freed. Either way the string is
        // left empty and inline.
        if (16u <= (uint)*IntFieldAt(str, StringCapacityOffset))
        {
            @delete((void*)*(int*)str);
        }
        InitEmptyString(str);
    }

    internal static std.@string* InitStringCopy(std.@string* str, std.@string* right)
    {
        // Setting the target to an empty inline string first gives AssignStringChars a defined
        // buffer, size and capacity to work on. Position 0 with count uint.MaxValue asks for the
        // whole of right.
        InitEmptyString(str);
        AssignStringChars(str, right, 0u, uint.MaxValue);
        return str;
    }

    internal static uint GetStringLength(std.@string* str)
    {
        return (uint)*IntFieldAt(str, StringSizeOffset);
    }

    internal static std.StringBase* ConstructAllocator(std.StringBase* allocator, std.CharAllocator* source)
    {
        return allocator;
    }

    internal static void DestroyAllocator(std.StringBase* allocator)
    {
    }

    /// <summary>
    /// Puts str into the empty inline wide state (capacity 7, size 0, a zero char at offset 0)
    /// before copying all of right. In that state the same 16 inline bytes hold up to 7 chars plus
    /// the terminator.
    /// </summary>
    internal static std.wstring* InitWideStringCopy(std.wstring* str, std.wstring* right)
    {
        *IntFieldAt(str, StringCapacityOffset) = 7;
        *IntFieldAt(str, StringSizeOffset) = 0;
        *(short*)str = 0;
        AssignWideStringChars(str, right, 0u, uint.MaxValue);
        return str;
    }

    internal static void ReleaseWideString(std.wstring* str)
    {
        // Wide strings use a heap buffer once capacity reaches 8, half the narrow threshold,
        // because each char takes two bytes.
        if (8u <= (uint)*IntFieldAt(str, StringCapacityOffset))
        {
            @delete((void*)*(int*)str);
        }
        *IntFieldAt(str, StringCapacityOffset) = 7;
        *IntFieldAt(str, StringSizeOffset) = 0;
        *(short*)str = 0;
    }

    internal static uint GetWideStringLength(std.wstring* str)
    {
        return (uint)*IntFieldAt(str, StringSizeOffset);
    }

    internal static void DeallocateBuffer(std.CharAllocator* allocator, sbyte* ptr, uint count)
    {
        @delete((void*)ptr);
    }

    internal static void ResizeWideString(std.wstring* str, uint newSize)
    {
        *IntFieldAt(str, StringSizeOffset) = (int)newSize;
        // The terminator goes to the heap buffer when capacity is 8 or more, otherwise into the
        // inline chars at offset 0. For newSize 3 it is written at char index 3, byte offset 6.
        char* buffer = 8u <= (uint)*IntFieldAt(str, StringCapacityOffset) ? (char*)*(int*)str : (char*)str;
        buffer[newSize] = '\0';
    }

    internal static std.WideStringBase* InitWideAllocator(std.WideStringBase* allocator, std.WideCharAllocator* source)
    {
        return allocator;
    }

    internal static void DestroyWideAllocator(std.WideStringBase* allocator)
    {
    }

    internal static uint GetMaxStringSize(std.@string* str)
    {
        return 4294967294u;
    }

    internal static uint GetMaxWideSize(std.wstring* str)
    {
        return 2147483646u;
    }

    internal static void DeallocateWideBuffer(std.WideCharAllocator* allocator, char* ptr, uint count)
    {
        @delete((void*)ptr);
    }

    internal static uint GetMaxAllocSize(std.CharAllocator* allocator)
    {
        return uint.MaxValue;
    }

    internal static char* AllocateWideBuffer(std.WideCharAllocator* allocator, uint count)
    {
        return AllocateWideCharMemory(count, 0);
    }

    internal static uint GetMaxWideAllocCount(std.WideCharAllocator* allocator)
    {
        return 2147483647u;
    }

    internal static std.CharValue* AssignChar(std.CharValue* target, sbyte ch)
    {
        *(sbyte*)target = ch;
        return target;
    }

    internal static std.CharValue* AssignCharCopy(std.CharValue* target, sbyte ch)
    {
        *(sbyte*)target = ch;
        return target;
    }

    internal static int GetPacketSize(osc.ReceivedPacket* packet)
    {
        // A received packet keeps its data pointer at offset 0 and its byte size at offset 4.
        // GetPacketData reads the former.
        return *IntFieldAt(packet, 4);
    }

    internal static sbyte* GetPacketData(osc.ReceivedPacket* packet)
    {
        return (sbyte*)*(int*)packet;
    }

    /// <summary>
    /// Returns the first byte after a zero-terminated string padded with zeros to a multiple of 4
    /// bytes. For "abc" plus one zero it returns p + 4. For "abcd" plus four zeros it returns p +
    /// 8.
    /// </summary>
    internal static sbyte* SkipPaddedString(sbyte* p)
    {
        if (*p == 0)
        {
            // An empty string still takes one whole 4-byte block of zeros.
            return p + 4;
        }
        // In such padding the block holding the terminator ends in a zero, so only offsets 3, 7,
        // 11 and so on are tested.
        p += 3;
        while (*p != 0)
        {
            p += 4;
        }
        // p stopped on the last byte of the terminating block, so p + 1 is where the next item
        // begins.
        return p + 1;
    }

    /// <summary>
    /// Same scan as SkipPaddedString, bounded by end. Returns null if p is already at or past end,
    /// or if the byte where the scan stops is not zero.
    /// </summary>
    internal static sbyte* SkipPaddedStringBounded(sbyte* p, sbyte* end)
    {
        if (p >= end)
        {
            return null;
        }
        if (*p == 0)
        {
            return p + 4;
        }
        p += 3;
        // The loop tests only block ends that lie before the buffer's last byte. The byte it stops
        // on is checked once more after the loop.
        end -= 1;
        while (p < end)
        {
            if (*p == 0)
            {
                return p + 1;
            }
            p += 4;
        }
        if (*p != 0)
        {
            return null;
        }
        return p + 1;
    }

    internal static uint RoundUpToFourBytes(uint x)
    {
        // x & 3 is x modulo 4. For 5 the remainder is 1 and the result is 5 - 1 + 4 = 8, while 8
        // is returned unchanged.
        uint remainder = x & 3u;
        if (remainder != 0u)
        {
            return x - remainder + 4u;
        }
        return x;
    }

    internal static osc.ReceivedMessage* InitReceivedMessage(osc.ReceivedMessage* message, osc.ReceivedPacket* packet)
    {
        *(int*)message = *(int*)packet;
        ParseReceivedMessage(message, GetPacketData(packet), (uint)GetPacketSize(packet));
        return message;
    }

    internal static osc.ReceivedBundle* InitReceivedBundle(osc.ReceivedBundle* bundle, osc.ReceivedPacket* packet)
    {
        *IntFieldAt(bundle, 8) = 0;
        ParseReceivedBundle(bundle, GetPacketData(packet), (uint)GetPacketSize(packet));
        return bundle;
    }

    internal static osc.BundleInitiator* SetBundleTimeTag(osc.BundleInitiator* initiator, ulong timeTag)
    {
        *(ulong*)initiator = timeTag;
        return initiator;
    }

    internal static void CloseServerSocket(ServerSocket* socket)
    {
        // The socket handle sits at offset 1100. After closing it, the state word at offset 64 is
        // set to 1, the value GetSocketState then reports.
        closesocket((uint)*IntFieldAt(socket, 1100));
        *IntFieldAt(socket, 64) = 1;
    }

    internal static int CopyToBuffer64(c.CharBuffer64* dest, sbyte* source)
    {
        // The size passed to each _s call matches the destination buffer type. Here it is 64 bytes
        // including the terminator.
        return strcpy_s((sbyte*)dest, 64u, source);
    }

    internal static int AppendToBuffer4096(c.CharBuffer4096* dest, sbyte* source, uint count)
    {
        // strncat_s appends at most count characters and keeps the whole result, terminator
        // included, within 4096 bytes.
        return strncat_s((sbyte*)dest, 4096u, source, count);
    }

    internal static int AppendToBuffer4128(c.CharBuffer4128* dest, sbyte* source, uint count)
    {
        return strncat_s((sbyte*)dest, 4128u, source, count);
    }

    internal static int CopyToBuffer1024(c.CharBuffer1024* dest, sbyte* source)
    {
        return strcpy_s((sbyte*)dest, 1024u, source);
    }

    internal static int AppendToBuffer1024(c.CharBuffer1024* dest, sbyte* source)
    {
        // Appends the whole source, with the result limited to the 1024-byte buffer.
        return strcat_s((sbyte*)dest, 1024u, source);
    }

    internal static sbyte* strstr(sbyte* str, sbyte* subStr)
    {
        return CrtHeap.strstr(str, subStr);
    }

    internal static int GetAemFlag()
    {
        // Converts the aem flag to 1 or 0 for callers that expect an int.
        return aem ? 1 : 0;
    }

    internal static int GetSocketState(ServerSocket* socket)
    {
        return *IntFieldAt(socket, 64);
    }

    internal static void SetSocketFlag(ServerSocket* socket, bool state)
    {
        *(bool*)((byte*)socket + 1092) = state;
    }

    internal static bool IsTuioConnected(TUIO.TuioClient* client)
    {
        // Reads a single byte at offset 145 of the client; any nonzero value counts as connected.
        return *((byte*)client + 145) != 0;
    }

    internal static void consoleMsg(sbyte* msg)
    {
        // Forwards the text to the form held in Form1.theInstance, so that instance has to be set
        // before messages arrive.
        TouchEventServer.Form1.theInstance.msgTxt(msg);
    }

    internal static void ProcessFrame(AppContainer* container, TUIO.TuioTime frameTime)
    {
    }

    /// <summary>
    /// Windows Forms requires the main thread to run in a single-threaded apartment.
    /// </summary>
    [STAThread]
    internal static int Main(string[] args)
    {
        // Visual styles and the text rendering default must be set before the first window is
        // created.
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        // Run blocks until the form closes, and only then does Main return 0.
        System.Windows.Forms.Application.Run(new TouchEventServer.Form1());
        return 0;
    }

    /// <summary>
    /// Capacity 15 marks the inline mode: up to 15 chars plus the terminator fit in the 16 bytes at
    /// offset 0. The string constructors here all start from this state.
    /// </summary>
    internal static std.@string* InitEmptyString(std.@string* str)
    {
        *IntFieldAt(str, StringCapacityOffset) = 15;
        *IntFieldAt(str, StringSizeOffset) = 0;
        *(sbyte*)str = 0;
        return str;
    }

    internal static std.@string* InitStringFromPointer(std.@string* str, sbyte* ptr)
    {
        InitEmptyString(str);
        // The pointer's characters are counted up to their terminator and copied into the freshly
        // emptied string.
        AssignFromCString(str, ptr);
        return str;
    }

    internal static std.@string* InitStringByMove(std.@string* str, std.@string* right)
    {
        InitEmptyString(str);
        // str is emptied first so MoveStringAssign releases nothing it does not own.
        MoveStringAssign(str, right);
        return str;
    }

    internal static std.@string* AssignCString(std.@string* str, sbyte* ptr)
    {
        return AssignFromCString(str, ptr);
    }

    /// <summary>
    /// All three pointers zero means an empty vector with no buffer.
    /// </summary>
    internal static std.CursorVector* InitCursorVector(std.CursorVector* vector)
    {
        *(int*)vector = 0;
        *IntFieldAt(vector, 4) = 0;
        *IntFieldAt(vector, 8) = 0;
        return vector;
    }

    internal static void PushBackCursor(std.CursorVector* vector, BasicCursor* value)
    {
        std.BasicCursorAllocator* allocator = (std.BasicCursorAllocator*)((byte*)vector + AllocatorOffset);
        // If value points into the vector's own storage, growing may move it, so its index is
        // saved first and the source is rebuilt from the new first pointer. A value at byte offset
        // 128 gives index 2 and source = new first + 128.
        if (IsCursorInRange(vector, value))
        {
            int index = (int)(((byte*)value - (byte*)*(int*)vector) / CursorSize);
            // last equal to end-of-storage means there is no free slot, so room for one more
            // element is requested.
            if (*IntFieldAt(vector, 4) == *IntFieldAt(vector, 8))
            {
                GrowCursorVector(vector, 1u);
            }
            BasicCursor* source = (BasicCursor*)((byte*)*(int*)vector + index * CursorSize);
            ConstructCursorAt(allocator, (BasicCursor*)*IntFieldAt(vector, 4), source);
        }
        else
        {
            if (*IntFieldAt(vector, 4) == *IntFieldAt(vector, 8))
            {
                GrowCursorVector(vector, 1u);
            }
            // The copy is built at last. last then moves forward 64 bytes after either branch.
            ConstructCursorAt(allocator, (BasicCursor*)*IntFieldAt(vector, 4), value);
        }
        *IntFieldAt(vector, 4) += CursorSize;
    }

    internal static void DisposeCursorVector(std.CursorVector* vector)
    {
        FreeCursorVector(vector);
    }

    internal static uint GetCursorCount(std.CursorVector* vector)
    {
        // (last - first) / 64. A 192-byte span gives 3.
        return (uint)((*IntFieldAt(vector, 4) - *(int*)vector) / CursorSize);
    }

    internal static BasicCursor* GetCursorAt(std.CursorVector* vector, uint pos)
    {
        // The element address is first + pos * 64, so pos 2 gives first + 128.
        return (BasicCursor*)(*(int*)vector + (int)(pos * CursorSize));
    }

    internal static std.StringVector* InitStringList(std.StringVector* list)
    {
        *(int*)list = 0;
        *IntFieldAt(list, 4) = 0;
        *IntFieldAt(list, 8) = 0;
        return list;
    }

    internal static void DisposeStringList(std.StringVector* list)
    {
        FreeStringList(list);
    }

    internal static uint GetStringListCount(std.StringVector* list)
    {
        // Element size is 28 bytes, so an 84-byte span gives 3 strings.
        return (uint)((*IntFieldAt(list, 4) - *(int*)list) / StringObjectSize);
    }

    internal static std.@string* GetStringAt(std.StringVector* list, uint pos)
    {
        return (std.@string*)(*(int*)list + (int)(pos * StringObjectSize));
    }

    internal static void PushBackString(std.StringVector* list, std.@string* value)
    {
        std.StringAllocator* allocator = (std.StringAllocator*)((byte*)list + AllocatorOffset);
        // Same aliasing guard as PushBackCursor with 28-byte elements. A value at byte offset 56
        // gives index 2.
        if (IsStringInRange(list, value))
        {
            int index = (int)(((byte*)value - (byte*)*(int*)list) / StringObjectSize);
            if (*IntFieldAt(list, 4) == *IntFieldAt(list, 8))
            {
                GrowStringVector(list, 1u);
            }
            std.@string* source = (std.@string*)((byte*)*(int*)list + index * StringObjectSize);
            ConstructStringInPlace(allocator, (std.@string*)*IntFieldAt(list, 4), source);
        }
        else
        {
            if (*IntFieldAt(list, 4) == *IntFieldAt(list, 8))
            {
                GrowStringVector(list, 1u);
            }
            ConstructStringInPlace(allocator, (std.@string*)*IntFieldAt(list, 4), value);
        }
        *IntFieldAt(list, 4) += StringObjectSize;
    }

    internal static std.@string* MoveStringAssign(std.@string* str, std.@string* right)
    {
        // Guards against moving a string onto itself, where releasing str would also destroy
        // right's buffer.
        if (str != right)
        {
            ReleaseString(str);
            // A right with capacity below 16 is inline, so size + 1 bytes are copied, terminator
            // included; size 5 copies 6 bytes. Otherwise the heap pointer is taken over and
            // cleared in right. In both paths right ends with size 0 and capacity 0.
            if ((uint)*IntFieldAt(right, StringCapacityOffset) < 16u)
            {
                memmove((void*)str, (void*)right, (uint)(*IntFieldAt(right, StringSizeOffset) + 1));
            }
            else
            {
                *(int*)str = *(int*)right;
                *(int*)right = 0;
            }
            *IntFieldAt(str, StringSizeOffset) = *IntFieldAt(right, StringSizeOffset);
            *IntFieldAt(str, StringCapacityOffset) = *IntFieldAt(right, StringCapacityOffset);
            *IntFieldAt(right, StringSizeOffset) = 0;
            *IntFieldAt(right, StringCapacityOffset) = 0;
        }
        return str;
    }

    internal static std.@string* AssignFromCString(std.@string* str, sbyte* ptr)
    {
        // Counts bytes up to the terminator, so an empty C string gives length 0.
        sbyte* end = ptr;
        while (*end != 0)
        {
            end++;
        }
        return AssignStringChars(str, ptr, (uint)(end - ptr));
    }

    internal static std.CharAllocator* GetAllocatorRef(std.CharAllocator* allocator)
    {
        return allocator;
    }

    internal static std.CursorVectorIterator* GetVectorBegin(std.CursorVector* vector, std.CursorVectorIterator* iterator)
    {
        *(int*)iterator = *(int*)vector;
        return iterator;
    }

    internal static std.CursorVectorIterator* GetVectorEnd(std.CursorVector* vector, std.CursorVectorIterator* iterator)
    {
        *(int*)iterator = *IntFieldAt(vector, 4);
        return iterator;
    }

    internal static bool IsCursorInRange(std.CursorVector* vector, BasicCursor* ptr)
    {
        // Half-open range test on unsigned addresses: first is inside, last is not.
        return (uint)ptr < (uint)*IntFieldAt(vector, 4) && (uint)*(int*)vector <= (uint)ptr;
    }

    internal static void FreeCursorVector(std.CursorVector* vector)
    {
        // This runs only when a buffer exists. It orphans iterators, destroys each cursor in
        // [first, last) and deletes the buffer. Zeroing the pointers afterwards makes a second
        // call skip the branch.
        if (*(int*)vector != 0)
        {
            OrphanAll((std._Container_base0*)vector);
            DestroyCursorRange(vector, (BasicCursor*)*(int*)vector, (BasicCursor*)*IntFieldAt(vector, 4));
            @delete((void*)*(int*)vector);
        }
        *(int*)vector = 0;
        *IntFieldAt(vector, 4) = 0;
        *IntFieldAt(vector, 8) = 0;
    }

    internal static void ReleaseCursorRange(std.CursorVector* vector, BasicCursor* first, BasicCursor* last)
    {
    }

    internal static std.CursorVectorBase* InitCursorAllocVector(std.CursorVectorBase* vector, std.BasicCursorAllocator* allocator)
    {
        *(int*)vector = 0;
        *IntFieldAt(vector, 4) = 0;
        *IntFieldAt(vector, 8) = 0;
        return vector;
    }

    internal static void DisposeCursorAllocVector(std.CursorVectorBase* vector)
    {
    }

    internal static std.BasicCursorAllocator* GetAllocatorHandle(std.BasicCursorAllocator* allocator)
    {
        return allocator;
    }

    internal static std.BasicCursorAllocator* AssignAllocator(std.BasicCursorAllocator* allocator, std.BasicCursorAllocator* other)
    {
        return allocator;
    }

    internal static std.StringVectorIterator* GetStringVectorBegin(std.StringVector* list, std.StringVectorIterator* iterator)
    {
        *(int*)iterator = *(int*)list;
        return iterator;
    }

    internal static std.StringVectorIterator* GetStringVectorEnd(std.StringVector* list, std.StringVectorIterator* iterator)
    {
        *(int*)iterator = *IntFieldAt(list, 4);
        return iterator;
    }

    internal static bool IsStringInRange(std.StringVector* list, std.@string* ptr)
    {
        return (uint)ptr < (uint)*IntFieldAt(list, 4) && (uint)*(int*)list <= (uint)ptr;
    }

    internal static void FreeStringList(std.StringVector* list)
    {
        // Same teardown as FreeCursorVector, releasing each 28-byte string before the buffer is
        // deleted.
        if (*(int*)list != 0)
        {
            OrphanAll((std._Container_base0*)list);
            DestroyStringRange(list, (std.@string*)*(int*)list, (std.@string*)*IntFieldAt(list, 4));
            @delete((void*)*(int*)list);
        }
        *(int*)list = 0;
        *IntFieldAt(list, 4) = 0;
        *IntFieldAt(list, 8) = 0;
    }

    internal static void ReleaseStringRange(std.StringVector* list, std.@string* first, std.@string* last)
    {
    }

    internal static std.StringVectorBase* InitStringAllocVector(std.StringVectorBase* vector, std.StringAllocator* allocator)
    {
        *(int*)vector = 0;
        *IntFieldAt(vector, 4) = 0;
        *IntFieldAt(vector, 8) = 0;
        return vector;
    }

    internal static void DisposeStringAllocVector(std.StringVectorBase* vector)
    {
    }

    internal static std.StringAllocator* GetStringAllocator(std.StringAllocator* allocator)
    {
        return allocator;
    }

    internal static std.StringAllocator* AssignStringAllocator(std.StringAllocator* allocator, std.StringAllocator* other)
    {
        return allocator;
    }

    internal static std.@string* AssignStringCopyFrom(std.@string* str, std.@string* right)
    {
        return AssignStringChars(str, right, 0u, uint.MaxValue);
    }

    internal static std.CharAllocator* GetStringAllocatorRef(std.@string* str, std.CharAllocator* allocator)
    {
        return allocator;
    }

    internal static uint GetCursorCapacity(std.CursorVector* vector)
    {
        // (end-of-storage - first) / 64 gives the capacity in cursors.
        return (uint)((*IntFieldAt(vector, 8) - *(int*)vector) / CursorSize);
    }

    internal static uint GetMaxCursorCount(std.CursorVector* vector)
    {
        // 67108863 cursors of 64 bytes come to 4294967232 bytes, which still fits in 32 bits.
        return 67108863u;
    }

    internal static void DestroyCursorRange(std.CursorVector* vector, BasicCursor* first, BasicCursor* last)
    {
        for (BasicCursor* cursor = first; cursor != last; cursor = (BasicCursor*)((byte*)cursor + CursorSize))
        {
            DestroyBasicCursor(cursor);
        }
    }

    internal static uint GetCursorGrowth(std.CursorVector* vector, uint count)
    {
        uint capacity = GetCursorCapacity(vector);
        uint half = capacity >> 1;
        // Grows by half the current capacity: capacity 4 gives 6. If capacity + half would exceed
        // 67108863, grown becomes 0 and the requested count is returned. Capacity 0 also yields 0,
        // so count wins.
        uint grown = 67108863u - half < capacity ? 0u : capacity + half;
        return grown < count ? count : grown;
    }

    internal static void FreeCursorBuffer(std.BasicCursorAllocator* allocator, BasicCursor* ptr, uint count)
    {
        @delete((void*)ptr);
    }

    internal static uint GetStringListCapacity(std.StringVector* list)
    {
        return (uint)((*IntFieldAt(list, 8) - *(int*)list) / StringObjectSize);
    }

    internal static uint GetMaxStringListSize(std.StringVector* list)
    {
        // 153391689 strings of 28 bytes come to 4294967292 bytes, which still fits in 32 bits.
        return 153391689u;
    }

    internal static void DestroyStringRange(std.StringVector* list, std.@string* first, std.@string* last)
    {
        for (std.@string* str = first; str != last; str = (std.@string*)((byte*)str + StringObjectSize))
        {
            ReleaseString(str);
        }
    }

    internal static uint GetStringListGrowth(std.StringVector* list, uint count)
    {
        uint capacity = GetStringListCapacity(list);
        uint half = capacity >> 1;
        // Same rule as GetCursorGrowth with the string limit. Capacity 10 gives 15 unless count is
        // larger.
        uint grown = 153391689u - half < capacity ? 0u : capacity + half;
        return grown < count ? count : grown;
    }

    internal static void FreeStringBuffer(std.StringAllocator* allocator, std.@string* ptr, uint count)
    {
        @delete((void*)ptr);
    }

    /// <summary>
    /// The iterator holds only the element pointer. The container argument is not stored.
    /// </summary>
    internal static std.CursorVectorIterator* InitCursorIterator(std.CursorVectorIterator* iterator, BasicCursor* target, std._Container_base0* container)
    {
        *(BasicCursor**)iterator = target;
        return iterator;
    }

    internal static bool CursorIteratorNotEqual(std.CursorVectorConstIterator* left, std.CursorVectorConstIterator* right)
    {
        return *(int*)left != *(int*)right;
    }

    internal static std.StringVectorIterator* InitStringVectorIterator(std.StringVectorIterator* iterator, std.@string* target, std._Container_base0* container)
    {
        *(std.@string**)iterator = target;
        return iterator;
    }

    internal static bool StringIteratorNotEqual(std.StringVectorConstIterator* left, std.StringVectorConstIterator* right)
    {
        return *(int*)left != *(int*)right;
    }

    internal static std.@string* AssignStringFromRef(std.@string* str, std.@string* right)
    {
        return AssignStringChars(str, right, 0u, uint.MaxValue);
    }

    internal static bool IsPointerInString(std.@string* str, sbyte* ptr)
    {
        if (ptr != null)
        {
            // Characters live at the heap pointer when capacity is 16 or more, otherwise inline at
            // offset 0.
            sbyte* data = 16u <= (uint)*IntFieldAt(str, StringCapacityOffset) ? (sbyte*)*(int*)str : (sbyte*)str;
            // Tests the half-open range [data, data + size). With size 5, data + 4 is inside and
            // data + 5, the terminator, is not.
            if (ptr >= data && data + *IntFieldAt(str, StringSizeOffset) > ptr)
            {
                return true;
            }
        }
        return false;
    }

    internal static BasicCursor* AllocateCursorBuffer(std.BasicCursorAllocator* allocator, uint count)
    {
        return AllocateCursorMemory(count, 0);
    }

    internal static uint GetMaxCursorAllocCount(std.BasicCursorAllocator* allocator)
    {
        return 67108863u;
    }

    internal static std.@string* AllocateStringBuffer(std.StringAllocator* allocator, uint count)
    {
        return AllocateStringMemory(count, 0);
    }

    internal static uint GetMaxStringAllocCount(std.StringAllocator* allocator)
    {
        return 153391689u;
    }

    internal static std.CursorVectorConstIterator* InitCursorIteratorFromPtr(std.CursorVectorConstIterator* iterator, BasicCursor* target, std._Container_base0* container)
    {
        *(BasicCursor**)iterator = target;
        return iterator;
    }

    internal static bool CursorIteratorEquals(std.CursorVectorConstIterator* left, std.CursorVectorConstIterator* right)
    {
        return *(int*)left == *(int*)right;
    }

    internal static std.StringVectorConstIterator* InitStringIterator(std.StringVectorConstIterator* iterator, std.@string* target, std._Container_base0* container)
    {
        *(std.@string**)iterator = target;
        return iterator;
    }

    internal static bool StringIteratorEquals(std.StringVectorConstIterator* left, std.StringVectorConstIterator* right)
    {
        return *(int*)left == *(int*)right;
    }

    internal static void CopyCursorIterator(std.CursorVectorConstIterator* target, std.CursorVectorConstIterator* source)
    {
    }

    internal static void CopyStringIterator(std.StringVectorConstIterator* target, std.StringVectorConstIterator* source)
    {
    }

    internal static std.CharAllocator* ForwardAllocator(std.CharAllocator* arg)
    {
        return arg;
    }

    internal static std.@string* ForwardString(std.@string* arg)
    {
        return arg;
    }

    internal static BasicCursor* ForwardCursor(BasicCursor* value)
    {
        return value;
    }

    internal static BasicCursor* ForwardCursorRef(BasicCursor* arg)
    {
        return arg;
    }

    internal static void ConstructCursorAt(std.BasicCursorAllocator* allocator, BasicCursor* dest, BasicCursor* source)
    {
        bool constructed = false;
        try
        {
            // A null dest skips the copy but still counts as success.
            if (dest != null)
            {
                CopyConstructBasicCursor(dest, source);
            }
            constructed = true;
        }
        finally
        {
            // If the copy threw, constructed is still false, so the two-argument delete runs on
            // dest before the exception propagates.
            if (!constructed)
            {
                @delete((void*)dest, (void*)dest);
            }
        }
    }

    internal static std.@string* ForwardStringRef(std.@string* value)
    {
        return value;
    }

    internal static void ConstructStringInPlace(std.StringAllocator* allocator, std.@string* dest, std.@string* source)
    {
        bool constructed = false;
        try
        {
            // A null dest skips the copy. A throwing copy leaves constructed false for the cleanup
            // below.
            if (dest != null)
            {
                InitStringCopy(dest, source);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                @delete((void*)dest, (void*)dest);
            }
        }
    }

    /// <summary>
    /// Same body as ConstructStringInPlace.
    /// </summary>
    internal static void ConstructStringInPlaceSafe(std.StringAllocator* allocator, std.@string* dest, std.@string* source)
    {
        bool constructed = false;
        try
        {
            if (dest != null)
            {
                InitStringCopy(dest, source);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                @delete((void*)dest, (void*)dest);
            }
        }
    }

    internal static bool NeverEquals(std.CharAllocator* left, std.CharAllocator* right)
    {
        // Reports any two char allocators as unequal.
        return false;
    }

    internal static BasicCursor* CopyCursors(BasicCursor* first, BasicCursor* last, BasicCursor* dest)
    {
        return CopyAssignCursors(first, last, dest, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static std.@string* MoveStrings(std.@string* first, std.@string* last, std.@string* dest)
    {
        std.@string* target = dest;
        // Move-assigns each 28-byte string of [first, last) to consecutive slots from dest and
        // returns one past the last slot written; three strings return dest + 84. Each source is
        // left with size 0 and capacity 0.
        for (std.@string* source = first; source != last; source = (std.@string*)((byte*)source + StringObjectSize))
        {
            MoveStringAssign(target, source);
            target = (std.@string*)((byte*)target + StringObjectSize);
        }
        return target;
    }

    internal static BasicCursor* UninitializedCopyCursors(std.CursorVector* vector, BasicCursor* first, BasicCursor* last, BasicCursor* dest)
    {
        // The vector's allocator is found at offset 12 and passed along with the range to
        // copy-construct into dest.
        return CopyConstructCursors(first, last, dest, (std.BasicCursorAllocator*)((byte*)vector + AllocatorOffset), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static void DestroyCursors(BasicCursor* first, BasicCursor* last, std.BasicCursorAllocator* allocator)
    {
        // Same loop as DestroyCursorRange. The allocator argument is not used.
        for (BasicCursor* cursor = first; cursor != last; cursor = (BasicCursor*)((byte*)cursor + CursorSize))
        {
            DestroyBasicCursor(cursor);
        }
    }

    internal static std.@string* UninitializedMoveStrings(std.StringVector* list, std.@string* first, std.@string* last, std.@string* dest)
    {
        // Passes the list's allocator at offset 12 so the strings are move-constructed into the
        // uninitialized slots at dest.
        return MoveConstructStrings(first, last, dest, (std.StringAllocator*)((byte*)list + AllocatorOffset), 0, default(std._Nonscalar_ptr_iterator_tag));
    }

    internal static void DestroyStrings(std.@string* first, std.@string* last, std.StringAllocator* allocator)
    {
        // Each string is released, which frees its heap buffer only when capacity is 16 or more.
        for (std.@string* str = first; str != last; str = (std.@string*)((byte*)str + StringObjectSize))
        {
            ReleaseString(str);
        }
    }

    internal static void ConstructCursor(std.BasicCursorAllocator* allocator, BasicCursor* ptr, BasicCursor* value)
    {
        // Delegates to ConstructCursorAt, so a null ptr skips construction.
        ConstructCursorAt(allocator, ptr, value);
    }
}
