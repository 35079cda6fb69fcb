using System;
using System.Threading;

internal unsafe partial class Module1
{
    internal static bool aem;

    /// <summary>
    /// A std exception as a managed one: Error is the native exception's address, and its text
    /// pointer at offset 4 gives the message.
    /// </summary>
    internal sealed class NativeException : Exception
    {
        internal readonly int Error;

        internal NativeException(int error) : base(new string((sbyte*)*(int*)(error + 4)))
        {
            Error = error;
        }
    }

    internal static void RaiseStdException(std.exception* error)
    {
        throw new NativeException((int)error);
    }

    /// <summary>
    /// Throws a new exception laid out as an osc.Exception: a std.exception with its text at 4,
    /// and the same text at 12, so GetOscExceptionWhat reads it too.
    /// </summary>
    internal static void RaiseException(string text)
    {
        osc.Exception* error = (osc.Exception*)@new((uint)sizeof(osc.Exception));
        sbyte* what = NewText(text);
        *(int*)error = 0;
        *IntFieldAt(error, 4) = (int)what;
        *IntFieldAt(error, 8) = 1;
        *IntFieldAt(error, 12) = (int)what;
        RaiseStdException((std.exception*)error);
    }

    internal static void FreeException(NativeException exception)
    {
        @delete((void*)*IntFieldAt((void*)exception.Error, 4));
        @delete((void*)exception.Error);
    }

    internal static void __ExceptionPtrCopy(std._Exception_ptr* target, std._Exception_ptr* source)
    {
        *(long*)target = *(long*)source;
    }

    /// <summary>
    /// The locale implementation keeps its reference count at offset 4.
    /// </summary>
    internal static void AddLocaleReference(int impl)
    {
        if (impl != 0)
        {
            Interlocked.Increment(ref *(int*)(impl + 4));
        }
    }

    /// <summary>
    /// Lowers the reference count and frees the implementation once no locale holds it.
    /// </summary>
    internal static void ReleaseLocaleReference(int impl)
    {
        if (impl != 0 && Interlocked.Decrement(ref *(int*)(impl + 4)) == 0)
        {
            @delete((void*)impl);
        }
    }

    /// <summary>
    /// Sets the format flags, at offset 16, under the mask and returns the old ones.
    /// </summary>
    internal static int SetIosFlags(std.ios_base* iosbase, int flags, int mask)
    {
        int old = *IntFieldAt(iosbase, 16);
        *IntFieldAt(iosbase, 16) = old & ~mask | flags & mask;
        return old;
    }

    /// <summary>
    /// Release builds keep no iterator records, so orphaning them has nothing to do.
    /// </summary>
    internal static void OrphanAll(std._Container_base0* container)
    {
    }

    /// <summary>
    /// A text copied to the heap, zero-terminated, for the calls that take native text.
    /// </summary>
    internal static sbyte* NewText(string text)
    {
        sbyte* result = (sbyte*)@new((uint)text.Length + 1u);
        for (int i = 0; i < text.Length; i++)
        {
            result[i] = (sbyte)text[i];
        }
        result[text.Length] = 0;
        return result;
    }

    /// <summary>
    /// Allocates count elements of size bytes; a count whose bytes pass 4 GiB raises bad_alloc.
    /// </summary>
    internal static void* AllocateArray(uint count, uint size)
    {
        if (count != 0u && uint.MaxValue / count < size)
        {
            RaiseException("bad allocation");
        }
        return @new(count * size);
    }

    internal static std.IntVectorElement* AllocatePointerSlotMemory(uint count, int hint)
    {
        return (std.IntVectorElement*)AllocateArray(count, (uint)sizeof(std.IntVectorElement));
    }

    internal static AttachedTimerListener* AllocateTimerSlotMemory(uint count, int hint)
    {
        return (AttachedTimerListener*)AllocateArray(count, (uint)sizeof(AttachedTimerListener));
    }

    internal static void* AllocateBlockSlotMemory(uint count, int hint)
    {
        return AllocateArray(count, 4u);
    }

    internal static std.RecordNode* AllocateRecordSlotMemory(uint count, int hint)
    {
        return (std.RecordNode*)AllocateArray(count, (uint)sizeof(std.RecordNode));
    }

    internal static BasicCursor* AllocateCursorMemory(uint count, int hint)
    {
        return (BasicCursor*)AllocateArray(count, CursorSize);
    }

    internal static std.@string* AllocateStringMemory(uint count, int hint)
    {
        return (std.@string*)AllocateArray(count, StringObjectSize);
    }

    internal static char* AllocateWideCharMemory(uint count, int hint)
    {
        return (char*)AllocateArray(count, sizeof(char));
    }

    internal static std.PointNode._Node* AllocatePointNodeMemory(uint count, int hint)
    {
        return (std.PointNode._Node*)AllocateArray(count, (uint)sizeof(std.PointNode._Node));
    }

    internal static std.ListenerNode._Node* AllocateListenerNodeMemory(uint count, int hint)
    {
        return (std.ListenerNode._Node*)AllocateArray(count, (uint)sizeof(std.ListenerNode._Node));
    }

    internal static std.ObjectNode._Node* AllocateObjectNodeMemory(uint count, int hint)
    {
        return (std.ObjectNode._Node*)AllocateArray(count, (uint)sizeof(std.ObjectNode._Node));
    }

    internal static std.IntNode._Node* AllocateIntNodeMemory(uint count, int hint)
    {
        return (std.IntNode._Node*)AllocateArray(count, (uint)sizeof(std.IntNode._Node));
    }

    internal static std.CursorNode._Node* AllocateCursorNodeMemory(uint count, int hint)
    {
        return (std.CursorNode._Node*)AllocateArray(count, (uint)sizeof(std.CursorNode._Node));
    }

    internal static sbyte* GetStringData(std.@string* str)
    {
        return 16u <= (uint)*IntFieldAt(str, StringCapacityOffset) ? (sbyte*)*(int*)str : (sbyte*)str;
    }

    /// <summary>
    /// Makes room for size characters; their old contents are not kept. A new heap block holds
    /// size rounded up to 15 mod 16, or half again the old capacity when that is more.
    /// </summary>
    internal static sbyte* ReserveString(std.@string* str, uint size)
    {
        uint capacity = (uint)*IntFieldAt(str, StringCapacityOffset);
        if (GetMaxStringSize(str) < size)
        {
            RaiseException("string too long");
        }
        if (capacity < size)
        {
            uint grown = capacity + capacity / 2u;
            uint newCapacity = grown < (size | 15u) ? size | 15u : grown;
            sbyte* data = (sbyte*)@new(newCapacity + 1u);
            ReleaseString(str);
            *(int*)str = (int)data;
            *IntFieldAt(str, StringCapacityOffset) = (int)newCapacity;
        }
        return GetStringData(str);
    }

    internal static std.@string* SetStringSize(std.@string* str, uint size)
    {
        *IntFieldAt(str, StringSizeOffset) = (int)size;
        GetStringData(str)[size] = 0;
        return str;
    }

    /// <summary>
    /// Assigns count characters from ptr, which may point into this string's own text.
    /// </summary>
    internal static std.@string* AssignStringChars(std.@string* str, sbyte* ptr, uint count)
    {
        if (IsPointerInString(str, ptr))
        {
            return AssignStringChars(str, str, (uint)(ptr - GetStringData(str)), count);
        }
        memmove(ReserveString(str, count), ptr, count);
        return SetStringSize(str, count);
    }

    /// <summary>
    /// Assigns at most count characters of right from pos on; pos past its end raises
    /// out_of_range. A string assigned from itself keeps that part in place.
    /// </summary>
    internal static std.@string* AssignStringChars(std.@string* str, std.@string* right, uint pos, uint count)
    {
        uint size = GetStringLength(right);
        if (size < pos)
        {
            RaiseException("invalid string position");
        }
        uint num = size - pos < count ? size - pos : count;
        if (str == right)
        {
            memmove(GetStringData(str), GetStringData(str) + pos, num);
        }
        else
        {
            memmove(ReserveString(str, num), GetStringData(right) + pos, num);
        }
        return SetStringSize(str, num);
    }

    /// <summary>
    /// The wide form of AssignStringChars: 7 characters fit inline, more move to a heap block.
    /// </summary>
    internal static std.wstring* AssignWideStringChars(std.wstring* str, std.wstring* right, uint pos, uint count)
    {
        uint size = GetWideStringLength(right);
        if (size < pos)
        {
            RaiseException("invalid string position");
        }
        uint num = size - pos < count ? size - pos : count;
        char* source = (8u <= (uint)*IntFieldAt(right, StringCapacityOffset) ? (char*)*(int*)right : (char*)right) + pos;
        uint capacity = (uint)*IntFieldAt(str, StringCapacityOffset);
        if (str != right && capacity < num)
        {
            char* data = AllocateWideCharMemory((num | 7u) + 1u, 0);
            if (8u <= capacity)
            {
                @delete((void*)*(int*)str);
            }
            *(int*)str = (int)data;
            *IntFieldAt(str, StringCapacityOffset) = (int)(num | 7u);
        }
        MoveChars(8u <= (uint)*IntFieldAt(str, StringCapacityOffset) ? (char*)*(int*)str : (char*)str, source, num);
        ResizeWideString(str, num);
        return str;
    }

    /// <summary>
    /// Makes room for count more cursors. A new buffer takes copies of the cursors, and the old
    /// ones are destroyed and freed.
    /// </summary>
    internal static void GrowCursorVector(std.CursorVector* vector, uint count)
    {
        uint size = GetCursorCount(vector);
        if (GetCursorCapacity(vector) - size < count)
        {
            if (GetMaxCursorCount(vector) - size < count)
            {
                RaiseException("vector<T> too long");
            }
            std.BasicCursorAllocator* allocator = (std.BasicCursorAllocator*)((byte*)vector + AllocatorOffset);
            uint capacity = GetCursorGrowth(vector, size + count);
            BasicCursor* buffer = AllocateCursorBuffer(allocator, capacity);
            BasicCursor* first = (BasicCursor*)*(int*)vector;
            UninitializedCopyCursors(vector, first, (BasicCursor*)*IntFieldAt(vector, 4), buffer);
            if (first != null)
            {
                DestroyCursorRange(vector, first, (BasicCursor*)*IntFieldAt(vector, 4));
                FreeCursorBuffer(allocator, first, GetCursorCapacity(vector));
            }
            OrphanAll((std._Container_base0*)vector);
            *(int*)vector = (int)buffer;
            *IntFieldAt(vector, 4) = (int)buffer + (int)size * CursorSize;
            *IntFieldAt(vector, 8) = (int)buffer + (int)capacity * CursorSize;
        }
    }

    /// <summary>
    /// Same as GrowCursorVector for strings, which are moved into the new buffer.
    /// </summary>
    internal static void GrowStringVector(std.StringVector* list, uint count)
    {
        uint size = GetStringListCount(list);
        if (GetStringListCapacity(list) - size < count)
        {
            if (GetMaxStringListSize(list) - size < count)
            {
                RaiseException("vector<T> too long");
            }
            std.StringAllocator* allocator = (std.StringAllocator*)((byte*)list + AllocatorOffset);
            uint capacity = GetStringListGrowth(list, size + count);
            std.@string* buffer = AllocateStringBuffer(allocator, capacity);
            std.@string* first = (std.@string*)*(int*)list;
            UninitializedMoveStrings(list, first, (std.@string*)*IntFieldAt(list, 4), buffer);
            if (first != null)
            {
                DestroyStringRange(list, first, (std.@string*)*IntFieldAt(list, 4));
                FreeStringBuffer(allocator, first, GetStringListCapacity(list));
            }
            OrphanAll((std._Container_base0*)list);
            *(int*)list = (int)buffer;
            *IntFieldAt(list, 4) = (int)buffer + (int)size * StringObjectSize;
            *IntFieldAt(list, 8) = (int)buffer + (int)capacity * StringObjectSize;
        }
    }

    /// <summary>
    /// A BasicCursor is its event name, a string at 0, then session id 28, x 32 and y 36.
    /// </summary>
    internal static void DestroyBasicCursor(BasicCursor* cursor)
    {
        ReleaseString((std.@string*)cursor);
    }

    internal static void CopyConstructBasicCursor(BasicCursor* dest, BasicCursor* source)
    {
        InitStringCopy((std.@string*)dest, (std.@string*)source);
        memmove((byte*)dest + StringObjectSize, (byte*)source + StringObjectSize, CursorSize - StringObjectSize);
    }

    internal static BasicCursor* CopyAssignCursors(BasicCursor* first, BasicCursor* last, BasicCursor* dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; first != last; first = (BasicCursor*)((byte*)first + CursorSize), dest = (BasicCursor*)((byte*)dest + CursorSize))
        {
            AssignStringFromRef((std.@string*)dest, (std.@string*)first);
            memmove((byte*)dest + StringObjectSize, (byte*)first + StringObjectSize, CursorSize - StringObjectSize);
        }
        return dest;
    }

    internal static BasicCursor* CopyConstructCursors(BasicCursor* first, BasicCursor* last, BasicCursor* dest, std.BasicCursorAllocator* allocator, int hint, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; first != last; first = (BasicCursor*)((byte*)first + CursorSize), dest = (BasicCursor*)((byte*)dest + CursorSize))
        {
            ConstructCursorAt(allocator, dest, first);
        }
        return dest;
    }

    internal static std.@string* MoveConstructStrings(std.@string* first, std.@string* last, std.@string* dest, std.StringAllocator* allocator, int hint, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; first != last; first = (std.@string*)((byte*)first + StringObjectSize), dest = (std.@string*)((byte*)dest + StringObjectSize))
        {
            InitStringByMove(dest, first);
        }
        return dest;
    }

    /// <summary>
    /// The 8, 12 and 24-byte elements are plain words, so constructing copies is one move.
    /// </summary>
    internal static std.IntVectorElement* CopyConstructRecords(std.IntVectorElement* first, std.IntVectorElement* last, std.IntVectorElement* dest, std.Handle* allocator, int hint, std._Nonscalar_ptr_iterator_tag tag)
    {
        uint size = (uint)((byte*)last - (byte*)first);
        memmove(dest, first, size);
        return (std.IntVectorElement*)((byte*)dest + size);
    }

    internal static AttachedTimerListener* CopyConstructTimers(AttachedTimerListener* first, AttachedTimerListener* last, AttachedTimerListener* dest, std.Cell* allocator, int hint, std._Nonscalar_ptr_iterator_tag tag)
    {
        uint size = (uint)((byte*)last - (byte*)first);
        memmove(dest, first, size);
        return (AttachedTimerListener*)((byte*)dest + size);
    }

    internal static std.RecordNode* CopyConstructRecordNodes(std.RecordNode* first, std.RecordNode* last, std.RecordNode* dest, std.Marker* allocator, int hint, std._Nonscalar_ptr_iterator_tag tag)
    {
        uint size = (uint)((byte*)last - (byte*)first);
        memmove(dest, first, size);
        return (std.RecordNode*)((byte*)dest + size);
    }

    /// <summary>
    /// Every list keeps its sentinel head at 0 and its count at 4; every node keeps next at 0,
    /// prev at 4 and its value at 8. An empty list's head points at itself.
    /// </summary>
    internal static void InitNodeList(void* list, void* head)
    {
        *(int*)head = (int)head;
        *IntFieldAt(head, 4) = (int)head;
        *(int*)list = (int)head;
        *IntFieldAt(list, 4) = 0;
    }

    internal static void InsertNodeBefore(void* list, int where, void* node)
    {
        int prev = *IntFieldAt((void*)where, 4);
        *(int*)node = where;
        *IntFieldAt(node, 4) = prev;
        *(int*)prev = (int)node;
        *IntFieldAt((void*)where, 4) = (int)node;
        *IntFieldAt(list, 4) += 1;
    }

    internal static void PushBackValue(void* list, void* node, int value)
    {
        *IntFieldAt(node, 8) = value;
        InsertNodeBefore(list, *(int*)list, node);
    }

    internal static void EraseNode(void* list, int node)
    {
        int next = *(int*)node;
        int prev = *IntFieldAt((void*)node, 4);
        *(int*)prev = next;
        *IntFieldAt((void*)next, 4) = prev;
        @delete((void*)node);
        *IntFieldAt(list, 4) -= 1;
    }

    /// <summary>
    /// Frees every node but the head, leaving the list empty.
    /// </summary>
    internal static void ClearNodeList(void* list)
    {
        int head = *(int*)list;
        while (*(int*)head != head)
        {
            EraseNode(list, *(int*)head);
        }
    }

    /// <summary>
    /// Moves the nodes from first up to last of right in front of where. The count must match.
    /// </summary>
    internal static void SpliceNodes(void* list, int where, void* right, int first, int last, uint count)
    {
        if (list != right)
        {
            *IntFieldAt(list, 4) += (int)count;
            *IntFieldAt(right, 4) -= (int)count;
        }
        int firstPrev = *IntFieldAt((void*)first, 4);
        *(int*)firstPrev = last;
        *(int*)*IntFieldAt((void*)last, 4) = where;
        *(int*)*IntFieldAt((void*)where, 4) = first;
        int wherePrev = *IntFieldAt((void*)where, 4);
        *IntFieldAt((void*)where, 4) = *IntFieldAt((void*)last, 4);
        *IntFieldAt((void*)last, 4) = firstPrev;
        *IntFieldAt((void*)first, 4) = wherePrev;
    }

    internal static void SpliceObjectNodes(std.ObjectList* list, std.ObjectIterator _Where, std.ObjectList* _Right, std.ObjectIterator _First, std.ObjectIterator _Last, uint _Count)
    {
        SpliceNodes(list, *(int*)&_Where, _Right, *(int*)&_First, *(int*)&_Last, _Count);
    }

    internal static void SpliceCursorNodes(std.CursorList* list, std.CursorIterator _Where, std.CursorList* _Right, std.CursorIterator _First, std.CursorIterator _Last, uint _Count)
    {
        SpliceNodes(list, *(int*)&_Where, _Right, *(int*)&_First, *(int*)&_Last, _Count);
    }

    /// <summary>
    /// Inserts copies of the points from first up to last in front of where.
    /// </summary>
    internal static void InsertPointsWithTag(std.PointList* list, std.IteratorBase _Where, std.IteratorBase _First, std.IteratorBase _Last, std.forward_iterator_tag tag)
    {
        for (int node = *(int*)&_First; node != *(int*)&_Last; node = *(int*)node)
        {
            std.PointNode._Node* copy = AllocatePointNodeMemory(1u, 0);
            memmove(GetPointNodeValue(copy), (byte*)node + 8, (uint)sizeof(TUIO.TuioPoint));
            InsertNodeBefore(list, *(int*)&_Where, copy);
        }
    }
}
