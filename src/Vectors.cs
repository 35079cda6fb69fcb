/*
 * Provides low-level helpers for contiguous arrays and for a packet output stream, all working on
 * raw memory where addresses are read and written as 32-bit int words. Each array header is three
 * words: word 0 is the start of storage, word 1 the end of the used elements and word 2 the end of
 * the allocation. The array families differ mainly in element size: 8-byte listener and socket
 * pairs, 12-byte timer listener entries, 24-byte record nodes, and single pointer words. Iterators
 * are one word holding an element address, stepped by the element size and compared by address,
 * while capacity growth, bounds tests, range copies and fills read the header words directly. The
 * stream helpers keep six words plus a flag byte, which InitOutboundStream sets up and
 * ResetOutboundStream restores.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Steps the cursor's single address word forward by one 24-byte record, so 1000 becomes 1024.
    /// There is no bounds check, so the caller must stop at the end address.
    /// </summary>
    internal static unsafe global::std.PointerVectorIterator* AdvanceRecordCursor(global::std.PointerVectorIterator* self)
    {
        *((int*)self) += 24;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualRecords(global::std.RecordIterator* self, global::std.RecordIterator* _Right)
    {
        // Two record iterators differ only when their stored addresses differ; nothing about the
        // owning container is compared.
        return *((int*)self) != *((int*)_Right);
    }

    internal static unsafe void AppendRange(global::std.IntVector* self, global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last)
    {
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsPointer(global::std.IntVector* self, global::std.IntVectorElement* _Ptr)
    {
        // Half-open test against word 0 (start) and word 1 (end of used elements): true when start
        // <= _Ptr < end. With start 1000 and end 1024, 1016 is inside and 1024 is not. An empty or
        // freed vector has start and end both zero, so no pointer is inside.
        return (_Ptr < ((global::std.IntVectorElement*)(*(((int*)self) + 1)))) && (((global::std.IntVectorElement*)(*((int*)self))) <= _Ptr);
    }

    /// <summary>
    /// Only word 0 is tested. When it is zero there is no storage, so OrphanAll and delete are skipped.
    /// Afterwards all three words are zero, so a second call does nothing and every Contains check
    /// returns false.
    /// </summary>
    internal static unsafe void FreeBuffer(global::std.IntVector* self)
    {
        if ((*((int*)self) != 0))
        {
            // OrphanAll is given the container before its storage is released, and this order is kept in
            // all the Free methods.
            OrphanAll(((global::std._Container_base0*)self));
            // Word 0 still holds the allocated block's address here, so it is read before the
            // three words are cleared below.
            delete((void*)*((int*)self));
        }
        
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
    }

    internal static unsafe void DestroyRange(global::std.IntVector* self, global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last)
    {
        return;
    }

    /// <summary>
    /// Zeroes start, used end and storage end, the same state FreeBuffer leaves behind, so a vector
    /// set up here can be freed without any delete taking place.
    /// </summary>
    internal static unsafe global::std.EmptyPointerBuffer* InitializeEmpty(global::std.EmptyPointerBuffer* self, global::std.Handle* _Al)
    {
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
        return self;
    }

    internal static unsafe void ReleaseEmpty(global::std.EmptyPointerBuffer* self)
    {
        return;
    }

    internal static unsafe global::std.Handle* GetAllocator(global::std.Handle* self)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe global::std.Handle* AssignAllocator(global::std.Handle* self, global::std.Handle* _Other)
    {
        return self;
    }

    internal static unsafe void AppendTimerRange(global::std.PairVector* self, global::AttachedTimerListener* _First, global::AttachedTimerListener* _Last)
    {
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsTimerPointer(global::std.PairVector* self, global::AttachedTimerListener* _Ptr)
    {
        // Same half-open range test as ContainsPointer, with the words read as timer listener
        // addresses. Because only addresses are compared, a pointer into the middle of a 12-byte
        // entry still counts as inside.
        return (_Ptr < ((global::AttachedTimerListener*)(*(((int*)self) + 1)))) && (((global::AttachedTimerListener*)(*((int*)self))) <= _Ptr);
    }

    internal static unsafe void FreeTimerBuffer(global::std.PairVector* self)
    {
        // Mirrors FreeBuffer for the 12-byte listener array: storage is released only when word 0
        // is set, and all three words are zeroed either way, so a repeated call does nothing more.
        if ((*((int*)self) != 0))
        {
            OrphanAll(((global::std._Container_base0*)self));
            delete((void*)*((int*)self));
        }
        
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
    }

    internal static unsafe void DestroyTimerRange(global::std.PairVector* self, global::AttachedTimerListener* _First, global::AttachedTimerListener* _Last)
    {
        return;
    }

    internal static unsafe global::std.EmptyTripleBuffer* InitializeTimerEmpty(global::std.EmptyTripleBuffer* self, global::std.Cell* _Al)
    {
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
        return self;
    }

    internal static unsafe void ReleaseTimerEmpty(global::std.EmptyTripleBuffer* self)
    {
        return;
    }

    internal static unsafe global::std.Cell* GetTimerAllocator(global::std.Cell* self)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe global::std.Cell* AssignTimerAllocator(global::std.Cell* self, global::std.Cell* _Other)
    {
        return self;
    }

    internal static unsafe global::std.IntVectorIterator* CreateRecordPointerRef(global::std.IntVectorIterator* self, global::std.IntVectorElement* _Parg, global::std._Container_base0* _Pvector)
    {
        *((int*)self) = ((int)_Parg);
        return self;
    }

    internal static unsafe global::std.IntVectorElement* GetRecordPointerValue(global::std.IntVectorIterator* self)
    {
        return (global::std.IntVectorElement*)(*((int*)self));
    }

    /// <summary>
    /// Moves one 8-byte element, one listener and socket pointer pair, so 2000 becomes 2008.
    /// </summary>
    internal static unsafe global::std.IntVectorCursor* AdvanceIterator8(global::std.IntVectorCursor* self)
    {
        *((int*)self) += 8;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualIterators8(global::std.IntVectorCursor* self, global::std.IntVectorCursor* _Right)
    {
        return *((int*)self) == *((int*)_Right);
    }

    internal static unsafe global::std.PairVectorIterator* CreateTimerPointerRef(global::std.PairVectorIterator* self, global::AttachedTimerListener* _Parg, global::std._Container_base0* _Pvector)
    {
        *((int*)self) = ((int)_Parg);
        return self;
    }

    internal static unsafe global::AttachedTimerListener* GetTimerIteratorValue(global::std.TimerIterator12* self)
    {
        return (global::AttachedTimerListener*)(*((int*)self));
    }

    /// <summary>
    /// Moves one 12-byte timer listener entry, so 2000 becomes 2012.
    /// </summary>
    internal static unsafe global::std.TimerIterator12* AdvanceIterator12(global::std.TimerIterator12* self)
    {
        *((int*)self) += 12;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualIterators12(global::std.TimerIterator12* self, global::std.TimerIterator12* _Right)
    {
        return *((int*)self) == *((int*)_Right);
    }

    internal static unsafe void FreeBlockBuffer(global::std.BlockBuffer* self)
    {
        // Same release-then-zero sequence as FreeBuffer, applied to the array of pointer words.
        if ((*((int*)self) != 0))
        {
            OrphanAll(((global::std._Container_base0*)self));
            delete((void*)*((int*)self));
        }
        
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
    }

    internal static unsafe global::std.EmptyBlockBuffer* InitializeBlockEmpty(global::std.EmptyBlockBuffer* self, global::std.Token* _Al)
    {
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
        return self;
    }

    internal static unsafe void ReleaseBlockEmpty(global::std.EmptyBlockBuffer* self)
    {
        return;
    }

    internal static unsafe global::std.Token* GetBlockAllocator(global::std.Token* self)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe global::std.Token* AssignBlockAllocator(global::std.Token* self, global::std.Token* _Other)
    {
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsRecordNode(global::std.PointerVector* self, global::std.RecordNode* _Ptr)
    {
        // Half-open range test over the 24-byte record array, true when word 0 <= _Ptr < word 1.
        return (_Ptr < ((global::std.RecordNode*)(*(((int*)self) + 1)))) && (((global::std.RecordNode*)(*((int*)self))) <= _Ptr);
    }

    internal static unsafe void FreeRecordBuffer(global::std.PointerVector* self)
    {
        // Releases record storage only when word 0 is non-zero, then zeroes all three header
        // words.
        if ((*((int*)self) != 0))
        {
            OrphanAll(((global::std._Container_base0*)self));
            delete((void*)*((int*)self));
        }
        
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
    }

    internal static unsafe void DestroyRecordRange(global::std.PointerVector* self, global::std.RecordNode* _First, global::std.RecordNode* _Last)
    {
        return;
    }

    internal static unsafe global::std.EmptyRecordBuffer* InitializeRecordEmpty(global::std.EmptyRecordBuffer* self, global::std.Marker* _Al)
    {
        *((int*)self) = 0;
        *(((int*)self) + 1) = 0;
        *(((int*)self) + 2) = 0;
        return self;
    }

    internal static unsafe void ReleaseRecordEmpty(global::std.EmptyRecordBuffer* self)
    {
        return;
    }

    internal static unsafe global::std.Marker* GetRecordAllocator(global::std.Marker* self)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe global::std.Marker* AssignRecordAllocator(global::std.Marker* self, global::std.Marker* _Other)
    {
        return self;
    }

    internal static unsafe global::std.PointerVectorIterator* CreateRecordCursor(global::std.PointerVectorIterator* self, global::std.RecordNode* _Parg, global::std._Container_base0* _Pvector)
    {
        *((int*)self) = ((int)_Parg);
        return self;
    }

    internal static unsafe global::std.RecordNode* GetRecordCursorPointer(global::std.PointerVectorIterator* self)
    {
        return (global::std.RecordNode*)(*((int*)self));
    }

    /// <summary>
    /// Same 24-byte step as AdvanceRecordCursor, on the other iterator type, so both iterator kinds
    /// walk one record array in the same way.
    /// </summary>
    internal static unsafe global::std.RecordIterator* AdvanceRecordIterator(global::std.RecordIterator* self)
    {
        *((int*)self) += 24;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualRecordIterators(global::std.RecordIterator* self, global::std.RecordIterator* _Right)
    {
        return *((int*)self) == *((int*)_Right);
    }

    internal static unsafe uint CountPointerSlots(global::std.IntVector* self)
    {
        // Measures up to word 2, the end of storage, not word 1, so this is the capacity. The
        // shift by 3 divides the byte span by the 8-byte element size: a span from 1000 to 1080
        // gives 10.
        return ((uint)(*(((int*)self) + 2) - *((int*)self) >> 3));
    }

    internal static unsafe uint MaxPointerCount(global::std.IntVector* self)
    {
        // Fixed ceiling, also used by GrowPointerCapacity as its upper limit.
        return 536870911U;
    }

    internal static unsafe uint GrowPointerCapacity(global::std.IntVector* self, uint _Count)
    {
        // Current capacity in 8-byte elements, computed as in CountPointerSlots.
        uint _Cap = ((uint)(*(((int*)self) + 2) - *((int*)self) >> 3));
        // Growth adds half the current capacity, rounded down.
        uint _Min = _Cap >> 1;
        // If adding that half would pass the ceiling, the grown size is set to 0 so that the
        // requested count wins below. Example: a capacity of 10 grows to 15.
        uint _Grown = ((536870911U - _Min < _Cap) ? 0U : (_Min + _Cap));
        
        // Never returns less than _Count. With a capacity of 10, a request for 12 gets 15 and a
        // request for 20 gets 20. With a capacity of 0 the grown size is 0, so the request is
        // returned unchanged.
        return (_Grown < _Count) ? _Count : _Grown;
    }

    internal static unsafe void FreeRecordSlot(global::std.Handle* self, global::std.IntVectorElement* _Ptr, uint _Count)
    {
        // The whole block is returned with one delete of its start address.
        delete((void*)_Ptr);
    }

    internal static unsafe uint CountTripleSlots(global::std.PairVector* self)
    {
        // Capacity in 12-byte elements, from word 0 to word 2; a 120-byte span gives 10.
        return ((uint)((*(((int*)self) + 2) - *((int*)self)) / 12));
    }

    internal static unsafe uint CountTripleUsed(global::std.PairVector* self)
    {
        // Count of used elements, from word 0 to word 1; a 36-byte span gives 3.
        return ((uint)((*(((int*)self) + 1) - *((int*)self)) / 12));
    }

    internal static unsafe uint MaxTripleCount(global::std.PairVector* self)
    {
        return 357913941U;
    }

    internal static unsafe uint GrowTripleCapacity(global::std.PairVector* self, uint _Count)
    {
        // Capacity in 12-byte entries, measured to the end of storage.
        uint _Cap = ((uint)((*(((int*)self) + 2) - *((int*)self)) / 12));
        uint _Min = _Cap >> 1;
        // Same one-and-a-half growth rule as GrowPointerCapacity, using this array's own ceiling.
        // A 240-byte span is 20 entries, which grows to 30.
        uint _Grown = ((357913941U - _Min < _Cap) ? 0U : (_Min + _Cap));
        
        // A request above the grown size is returned as is: with 20 entries, asking for 31 gives
        // 31 and asking for 25 gives 30.
        return (_Grown < _Count) ? _Count : _Grown;
    }

    internal static unsafe void FreeTimerSlot(global::std.Cell* self, global::AttachedTimerListener* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe global::std.IntVectorCursor* CreateIterator8(global::std.IntVectorCursor* self, global::std.IntVectorElement* _Parg, global::std._Container_base0* _Pvector)
    {
        *((int*)self) = ((int)_Parg);
        return self;
    }

    internal static unsafe global::std.IntVectorElement* GetIterator8Base(global::std.IntVectorCursor* self)
    {
        return (global::std.IntVectorElement*)(*((int*)self));
    }

    internal static unsafe void AssignIterator8(global::std.IntVectorCursor* self, global::std.IntVectorCursor* _Other)
    {
        return;
    }

    internal static unsafe global::std.TimerIterator12* CreateIterator12(global::std.TimerIterator12* self, global::AttachedTimerListener* _Parg, global::std._Container_base0* _Pvector)
    {
        *((int*)self) = ((int)_Parg);
        return self;
    }

    internal static unsafe void AssignIterator12(global::std.TimerIterator12* self, global::std.TimerIterator12* _Other)
    {
        return;
    }

    internal static unsafe void AppendBlockRange(global::std.BlockBuffer* self, void** _First, void** _Last)
    {
        return;
    }

    internal static unsafe void** FillPointers(global::std.BlockBuffer* self, void** _Ptr, uint _Count, void** _Pval)
    {
        void** s = _Ptr;
        // Copies the single word at _Pval into each of _Count consecutive slots; a count of zero
        // writes nothing.
        for (uint i = _Count; 0U < i; s += 1, i -= 1)
        {
            *((int*)s) = *((int*)_Pval);
        }
        
        // Returns the slot just past the last one filled, which is _Ptr itself when _Count is
        // zero.
        return _Ptr + _Count;
    }

    internal static unsafe void FreePointerSlot(global::std.Token* self, void** _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe uint CountRecords(global::std.PointerVector* self)
    {
        // Capacity in 24-byte records, from word 0 to word 2; a 240-byte span gives 10.
        return ((uint)((*(((int*)self) + 2) - *((int*)self)) / 24));
    }

    internal static unsafe uint CountRecordsUsed(global::std.PointerVector* self)
    {
        // Count of used records, from word 0 to word 1; a 72-byte span gives 3.
        return ((uint)((*(((int*)self) + 1) - *((int*)self)) / 24));
    }

    internal static unsafe uint MaxRecordCount(global::std.PointerVector* self)
    {
        // Fixed ceiling, also used as the limit in GrowRecordCapacity.
        return 178956970U;
    }

    internal static unsafe void AppendRecordRange(global::std.PointerVector* self, global::std.RecordNode* _First, global::std.RecordNode* _Last)
    {
        return;
    }

    internal static unsafe uint GrowRecordCapacity(global::std.PointerVector* self, uint _Count)
    {
        uint _Cap = ((uint)((*(((int*)self) + 2) - *((int*)self)) / 24));
        uint _Min = _Cap >> 1;
        // A capacity of 4 records grows to 6. If adding half would pass the ceiling, the grown
        // size becomes 0 instead.
        uint _Grown = ((178956970U - _Min < _Cap) ? 0U : (_Min + _Cap));
        
        // A request for 5 returns 6, and a request for 9 returns 9.
        return (_Grown < _Count) ? _Count : _Grown;
    }

    internal static unsafe void FreeRecordBlock(global::std.Marker* self, global::std.RecordNode* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe global::std.RecordIterator* CreateRecordIterator(global::std.RecordIterator* self, global::std.RecordNode* _Parg, global::std._Container_base0* _Pvector)
    {
        *((int*)self) = ((int)_Parg);
        return self;
    }

    internal static unsafe global::std.RecordNode* GetRecordIteratorBase(global::std.RecordIterator* self)
    {
        return (global::std.RecordNode*)(*((int*)self));
    }

    internal static unsafe void AssignRecordIterator(global::std.RecordIterator* self, global::std.RecordIterator* _Other)
    {
        return;
    }

    internal static unsafe global::std.IntVectorElement* AllocatePointerSlots(global::std.Handle* self, uint _Count)
    {
        return (global::std.IntVectorElement*)(AllocatePointerSlotMemory(_Count, 0));
    }

    internal static unsafe uint MaxPointerSlotCount(global::std.Handle* self)
    {
        return 536870911U;
    }

    internal static unsafe global::AttachedTimerListener* AllocateTimerSlots(global::std.Cell* self, uint _Count)
    {
        return (global::AttachedTimerListener*)(AllocateTimerSlotMemory(_Count, 0));
    }

    internal static unsafe uint MaxTimerSlotCount(global::std.Cell* self)
    {
        return 357913941U;
    }

    internal static unsafe uint MaxBlockCount(global::std.BlockBuffer* self)
    {
        return 1073741823U;
    }

    internal static unsafe void** AllocateBlockSlots(global::std.Token* self, uint _Count)
    {
        return ((void**)(AllocateBlockSlotMemory(_Count, 0)));
    }

    internal static unsafe global::std.RecordNode* AllocateRecordSlots(global::std.Marker* self, uint _Count)
    {
        return (global::std.RecordNode*)(AllocateRecordSlotMemory(_Count, 0));
    }

    internal static unsafe uint MaxRecordSlotCount(global::std.Marker* self)
    {
        return 178956970U;
    }

    internal static unsafe uint MaxBlockSlotCount(global::std.Token* self)
    {
        return 1073741823U;
    }

    /// <summary>
    /// Builds an 8-byte element. Word 0 takes the listener pointer that _Val1 points at, and word 1
    /// takes the socket pointer that _Val2 points at. The element therefore stores those pointers,
    /// not the addresses of the slots they were read from.
    /// </summary>
    internal static unsafe global::std.IntVectorElement* InitListenerSocketPair(global::std.IntVectorElement* self, global::PacketListener** _Val1, global::UdpSocket** _Val2)
    {
        *((int*)self) = *((int*)_Val1);
        *(((int*)self) + 1) = *((int*)_Val2);
        return self;
    }

    internal static unsafe global::std.IntVectorElement* ForwardListenerSocketPair(global::std.IntVectorElement* _Val)
    {
        return _Val;
    }

    internal static unsafe global::std.IntVectorElement* ForwardPairArg(global::std.IntVectorElement* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyRecordOrRollback(global::std.Handle* _Alval, global::std.IntVectorElement* _Pdest, global::std.IntVectorElement* _Src)
    {
        // A null destination turns the copy into a no-op rather than a write through address zero.
        if ((_Pdest == null))
        {
            return;
        }
        
        *((int*)_Pdest) = *((int*)_Src);
        *(((int*)_Pdest) + 1) = *(((int*)_Src) + 1);
    }

    internal static unsafe global::std.IntVectorElement* CopyRecordRange(global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last, global::std.IntVectorElement* _Dest)
    {
        global::std.IntVectorElement* dest = _Dest;
        global::std.IntVectorElement* src = _First;
        
        // This guard keeps the do-while from copying one element when the range is empty; in that
        // case _Dest is returned unchanged.
        if ((_First != _Last))
        {
            do {
                *((int*)dest) = *((int*)src);
                *(((int*)dest) + 1) = *(((int*)src) + 1);
                // Source and destination both step by 8 bytes, one listener and socket pair.
                dest = (global::std.IntVectorElement*)((byte*)dest + 8);
                src = (global::std.IntVectorElement*)((byte*)src + 8);
            } while (src != _Last);
            
        }
        
        // Returns one past the last destination element, so copying 3 elements to 4000 returns
        // 4024.
        return dest;
    }

    internal static unsafe global::AttachedTimerListener* ForwardTimerListener(global::AttachedTimerListener* _Val)
    {
        return _Val;
    }

    internal static unsafe global::AttachedTimerListener* ForwardTimerArg(global::AttachedTimerListener* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void** ForwardPointer(void** _Val)
    {
        return _Val;
    }

    internal static unsafe global::std.RecordNode* ForwardRecordNode(global::std.RecordNode* _Val)
    {
        return _Val;
    }

    internal static unsafe global::std.RecordNode* ForwardRecordArg(global::std.RecordNode* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyRecordRangeAlloc(global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last, global::std.Handle* _Al)
    {
        return;
    }

    internal static unsafe void DestroyTimerRangeAlloc(global::AttachedTimerListener* _First, global::AttachedTimerListener* _Last, global::std.Cell* _Al)
    {
        return;
    }

    internal static unsafe global::std.IntVectorElement* UninitializedCopyRecords(global::std.IntVector* self, global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last, global::std.IntVectorElement* _Ptr)
    {
        // Copies the range into raw storage at _Ptr through CopyConstructRecords, passing the
        // allocator found at AllocatorOffset inside this vector; the result is whatever that call
        // returns.
        return CopyConstructRecords(_First, _Last, _Ptr, ((global::std.Handle*)((byte*)self + AllocatorOffset)), 0, default(global::std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe global::AttachedTimerListener* UninitializedCopyTimers(global::std.PairVector* self, global::AttachedTimerListener* _First, global::AttachedTimerListener* _Last, global::AttachedTimerListener* _Ptr)
    {
        // Same as UninitializedCopyRecords, for the 12-byte timer listener entries and their
        // allocator.
        return CopyConstructTimers(_First, _Last, _Ptr, ((global::std.Cell*)((byte*)self + AllocatorOffset)), 0, default(global::std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe void DestroyPointerRange(void** _First, void** _Last, global::std.Token* _Al)
    {
        return;
    }

    internal static unsafe void FillPointerRange(void** _First, uint _Count, void** _Pval, global::std.Token* _Al)
    {
        void** s = _First;
        // Performs the same word-by-word fill as FillPointers but returns nothing, so callers must
        // work out the end slot themselves.
        for (uint i = _Count; 0U < i; s += 1, i -= 1)
        {
            *((int*)s) = *((int*)_Pval);
        }
        
    }

    internal static unsafe global::std.RecordNode* UninitializedCopyRecordNodes(global::std.PointerVector* self, global::std.RecordNode* _First, global::std.RecordNode* _Last, global::std.RecordNode* _Ptr)
    {
        // Copies record nodes into raw storage through CopyConstructRecordNodes, using the
        // allocator at AllocatorOffset in the vector.
        return CopyConstructRecordNodes(_First, _Last, _Ptr, ((global::std.Marker*)((byte*)self + AllocatorOffset)), 0, default(global::std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe void DestroyRecordNodeRange(global::std.RecordNode* _First, global::std.RecordNode* _Last, global::std.Marker* _Al)
    {
        return;
    }

    /// <summary>
    /// Null-guarded two-word copy with the same shape as CopyRecordOrRollback.
    /// </summary>
    internal static unsafe void ConstructRecordAt(global::std.Handle* self, global::std.IntVectorElement* _Ptr, global::std.IntVectorElement* _Val)
    {
        if ((_Ptr == null))
        {
            return;
        }
        
        *((int*)_Ptr) = *((int*)_Val);
        *(((int*)_Ptr) + 1) = *(((int*)_Val) + 1);
    }

    internal static unsafe int DistanceRecords(global::std.PointerVectorIterator* self, global::std.RecordIterator* _Right)
    {
        // Gives the signed distance in whole 24-byte records from _Right to self: 1072 against
        // 1000 gives 3, and the reverse gives -3. Both iterators must point into the same array
        // for the division to be exact.
        return (*((int*)self) - *((int*)_Right)) / 24;
    }

    internal static unsafe int DistanceRecordIterators(global::std.RecordIterator* self, global::std.RecordIterator* _Right)
    {
        // Same record distance as DistanceRecords, with both operands of the RecordIterator type.
        return (*((int*)self) - *((int*)_Right)) / 24;
    }

    internal static unsafe global::PacketListener** ForwardPacketListenerSlot(global::PacketListener** _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::UdpSocket** ForwardUdpSocketSlot(global::UdpSocket** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Fills an element with the listener and socket pointers read through the two slots, exactly
    /// as InitListenerSocketPair does.
    /// </summary>
    internal static unsafe global::std.IntVectorElement* InitPairAt(global::std.IntVectorElement* self, global::PacketListener** _Val1, global::UdpSocket** _Val2)
    {
        *((int*)self) = *((int*)_Val1);
        *(((int*)self) + 1) = *((int*)_Val2);
        return self;
    }

    /// <summary>
    /// Copies both words of the pair and returns the destination.
    /// </summary>
    internal static unsafe global::std.IntVectorElement* AssignRecord(global::std.IntVectorElement* self, global::std.IntVectorElement* _Right)
    {
        *((int*)self) = *((int*)_Right);
        *(((int*)self) + 1) = *(((int*)_Right) + 1);
        return self;
    }

    internal static unsafe global::std.IntVectorElement* FindRecordValue(global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last, global::std.IntVectorElement* _Val)
    {
        // Linear scan in 8-byte steps from _First up to, but not including, _Last.
        for (; _First != _Last; _First = (global::std.IntVectorElement*)((byte*)_First + 8))
        {
            // A match needs both the listener word and the socket word to equal those of _Val.
            if ((*((int*)_First) == *((int*)_Val)) && (*(((int*)_First) + 1) == *(((int*)_Val) + 1)))
            {
                break;
            }
            
        }
        
        // _First equals _Last when nothing matched, so callers test the result against _Last; an
        // empty range returns _Last at once.
        return _First;
    }

    internal static unsafe global::std.IntVectorIterator* AssignPointerRef(global::std.IntVectorIterator* _Iter, global::std.IntVectorElement* _Right)
    {
        *((int*)_Iter) = ((int)_Right);
        return _Iter;
    }

    internal static unsafe double* ForwardDoublePointer(double* _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::AttachedTimerListener* ForwardTimerValue(global::AttachedTimerListener* _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::std._Nonscalar_ptr_iterator_tag MakeRecordNonscalarTag(global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last)
    {
        return default(global::std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Performs the same copy as CopyRecordRange but advances the parameters themselves; the tag
    /// value is not read.
    /// </summary>
    internal static unsafe global::std.IntVectorElement* CopyRecordRangeTagged(global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last, global::std.IntVectorElement* _Dest, global::std._Nonscalar_ptr_iterator_tag _Tag)
    {
        if ((_First != _Last))
        {
            do {
                *((int*)_Dest) = *((int*)_First);
                *(((int*)_Dest) + 1) = *(((int*)_First) + 1);
                _Dest = (global::std.IntVectorElement*)((byte*)_Dest + 8);
                _First = (global::std.IntVectorElement*)((byte*)_First + 8);
            } while (_First != _Last);
            
        }
        
        return _Dest;
    }

    internal static unsafe global::std._Nonscalar_ptr_iterator_tag MakeTimerNonscalarTag(global::AttachedTimerListener* _First, global::AttachedTimerListener* _Last)
    {
        return default(global::std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroyRecordRangeTagged(global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last, global::std.Handle* _Al, global::std._Nonscalar_ptr_iterator_tag _Tag)
    {
        return;
    }

    internal static unsafe void DestroyTimerRangeTagged(global::AttachedTimerListener* _First, global::AttachedTimerListener* _Last, global::std.Cell* _Al, global::std._Nonscalar_ptr_iterator_tag _Tag)
    {
        return;
    }

    internal static unsafe global::std.IntVectorElement* CopyRecordRangeAlloc(global::std.IntVectorElement* _First, global::std.IntVectorElement* _Last, global::std.IntVectorElement* _Dest, global::std.Handle* _Al)
    {
        // Passes the caller's allocator straight to CopyConstructRecords, unlike
        // UninitializedCopyRecords, which reads the allocator from a vector.
        return CopyConstructRecords(_First, _Last, _Dest, _Al, 0, default(global::std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe global::AttachedTimerListener* CopyTimerRangeAlloc(global::AttachedTimerListener* _First, global::AttachedTimerListener* _Last, global::AttachedTimerListener* _Dest, global::std.Cell* _Al)
    {
        // Passes the caller's allocator straight to CopyConstructTimers for the 12-byte entries.
        return CopyConstructTimers(_First, _Last, _Dest, _Al, 0, default(global::std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe global::std._Scalar_ptr_iterator_tag MakePointerScalarTag(void** _First, void** _Last)
    {
        return default(global::std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroyPointerRangeTagged(void** _First, void** _Last, global::std.Token* _Al, global::std._Scalar_ptr_iterator_tag _Tag)
    {
        return;
    }

    internal static unsafe void** NullPointer(void** _Ptr)
    {
        return null;
    }

    internal static unsafe void FillPointerRangeTagged(void** _First, uint _Count, void** _Pval, global::std.Token* _Al, void** _Hint, global::std._Scalar_ptr_iterator_tag _Tag)
    {
        // Performs the same word fill as FillPointerRange, one slot per step, and stops after
        // _Count slots.
        void** s = _First;
        for (uint i = _Count; 0U < i; s += 1, i -= 1)
        {
            *((int*)s) = *((int*)_Pval);
        }
        
    }

    internal static unsafe global::std.RecordNode* CopyRecordNodeRangeAlloc(global::std.RecordNode* _First, global::std.RecordNode* _Last, global::std.RecordNode* _Dest, global::std.Marker* _Al)
    {
        // Passes the caller's allocator straight to CopyConstructRecordNodes for 24-byte records.
        return CopyConstructRecordNodes(_First, _Last, _Dest, _Al, 0, default(global::std._Nonscalar_ptr_iterator_tag));
    }

    internal static unsafe global::std._Nonscalar_ptr_iterator_tag MakeRecordNodeNonscalarTag(global::std.RecordNode* _First, global::std.RecordNode* _Last)
    {
        return default(global::std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroyRecordNodeRangeTagged(global::std.RecordNode* _First, global::std.RecordNode* _Last, global::std.Marker* _Al, global::std._Nonscalar_ptr_iterator_tag _Tag)
    {
        return;
    }

    internal static unsafe global::std.IntVectorElement* AssignRecordValue(global::std.IntVectorElement* self, global::std.IntVectorElement* _Right)
    {
        *((int*)self) = *((int*)_Right);
        *(((int*)self) + 1) = *(((int*)_Right) + 1);
        return self;
    }

    /// <summary>
    /// Stores the listener and socket pointers read through _Val1 and _Val2 as word 0 and word 1.
    /// </summary>
    internal static unsafe global::std.ListenerSocketRef* InitListenerSocketRef(global::std.ListenerSocketRef* self, global::PacketListener** _Val1, global::UdpSocket** _Val2)
    {
        *((int*)self) = *((int*)_Val1);
        *(((int*)self) + 1) = *((int*)_Val2);
        return self;
    }

    internal static unsafe global::std.IntVectorIterator* AssignRecordPointer(global::std.IntVectorIterator* self, global::std.IntVectorElement* _Right)
    {
        *((int*)self) = ((int)_Right);
        return self;
    }

    internal static unsafe global::std.IntVectorElement* GetRecordPointer(global::std.IntVectorIterator* self)
    {
        return (global::std.IntVectorElement*)(*((int*)self));
    }

    internal static unsafe global::std.RecordNode* GetRecordCursorValue(global::std.PointerVectorIterator* self)
    {
        return (global::std.RecordNode*)(*((int*)self));
    }

    internal static unsafe global::std.ListenerSocketRef* InitListenerSocketRefB(global::std.ListenerSocketRef* self, global::PacketListener** _Val1, global::UdpSocket** _Val2)
    {
        *((int*)self) = *((int*)_Val1);
        *(((int*)self) + 1) = *((int*)_Val2);
        return self;
    }

    internal static unsafe global::PacketListener** ForwardPacketListenerSlotB(global::PacketListener** _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::UdpSocket** ForwardUdpSocketSlotB(global::UdpSocket** _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualRecordValues(global::std.IntVectorElement* _Left, global::std.IntVectorElement* _Right)
    {
        // The same two-word equality that FindRecordValue applies to each element.
        return (*((int*)_Left) == *((int*)_Right)) && (*(((int*)_Left) + 1) == *(((int*)_Right) + 1));
    }

    internal static unsafe global::std.IntVectorElement* ForwardRecordValue(global::std.IntVectorElement* _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::AttachedTimerListener* ForwardTimerValueB(global::AttachedTimerListener* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyRecordAt(global::std.Handle* _Alval, global::std.IntVectorElement* _Pdest)
    {
        return;
    }

    internal static unsafe void DestroyTimerAt(global::std.Cell* _Alval, global::AttachedTimerListener* _Pdest)
    {
        return;
    }

    internal static unsafe global::std.IntVectorElement* NullRecordIterator(global::std.IntVectorElement* _Ptr)
    {
        return null;
    }

    internal static unsafe global::AttachedTimerListener* NullTimerIterator(global::AttachedTimerListener* _Ptr)
    {
        return null;
    }

    internal static unsafe void CopyPointers(void** _Dest, uint _Count, void** _Val)
    {
        // The outer test keeps a zero count from writing one slot through the do-while below.
        if ((0U < _Count))
        {
            do {
                *((int*)_Dest) = *((int*)_Val);
                // Each pass writes the word at _Val, then counts down and moves one slot forward
                // until _Count reaches zero.
                _Count -= 1;
                _Dest += 1;
            } while (_Count > 0U);
            
        }
        
    }

    internal static unsafe global::std.RecordNode* NullRecordNode(global::std.RecordNode* _Ptr)
    {
        return null;
    }

    internal static unsafe void DestroyRecordNodeAt(global::std.Marker* _Alval, global::std.RecordNode* _Pdest)
    {
        return;
    }

    internal static unsafe double* ForwardDoublePointerB(double* _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::PacketListener** ForwardPacketListenerSlotC(global::PacketListener** _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::UdpSocket** ForwardUdpSocketSlotC(global::UdpSocket** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ReleaseRecordAt(global::std.Handle* self, global::std.IntVectorElement* _Ptr)
    {
        return;
    }

    internal static unsafe void ReleaseTimerAt(global::std.Cell* self, global::AttachedTimerListener* _Ptr)
    {
        return;
    }

    internal static unsafe void ReleaseRecordNodeAt(global::std.Marker* self, global::std.RecordNode* _Ptr)
    {
        return;
    }

    /// <summary>
    /// Stores the two record node addresses read through _Val1 and _Val2 as word 0 and word 1.
    /// </summary>
    internal static unsafe global::std.RecordCursorPair* InitRecordNodePair(global::std.RecordCursorPair* self, global::std.RecordNode** _Val1, global::std.RecordNode** _Val2)
    {
        *((int*)self) = *((int*)_Val1);
        *(((int*)self) + 1) = *((int*)_Val2);
        return self;
    }

    internal static unsafe global::std.RecordNode* ForwardRecordNodeSource(global::std.RecordNode* _Src)
    {
        return _Src;
    }

    internal static unsafe int* NullIntPointer(global::std.RecordNode* _Ptr)
    {
        return null;
    }

    internal static unsafe void ReleaseRecordPointer(global::std.IntVectorElement* _Ptr)
    {
        return;
    }

    internal static unsafe void ReleaseTimerPointer(global::AttachedTimerListener* _Ptr)
    {
        return;
    }

    internal static unsafe void ReleaseRecordNodePointer(global::std.RecordNode* _Ptr)
    {
        return;
    }

    internal static unsafe global::std.RecordNode** ForwardRecordNodeSlot(global::std.RecordNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::std.RecordCursorPairB* InitRecordNodePairB(global::std.RecordCursorPairB* self, global::std.RecordNode** _Val1, global::std.RecordNode** _Val2)
    {
        *((int*)self) = *((int*)_Val1);
        *(((int*)self) + 1) = *((int*)_Val2);
        return self;
    }

    internal static unsafe global::std.RecordNode* ForwardRecordNodeArg(global::std.RecordNode* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapDoubles(double* _Left, double* _Right)
    {
        // A temporary holds the left value so that neither value is lost; passing the same pointer
        // twice leaves the value unchanged.
        double _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe global::std.RecordNode* ForwardRecordNodeC(global::std.RecordNode* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapDoublesB(double* _Left, double* _Right)
    {
        double _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe double* ForwardDoublePointerC(double* _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::AttachedTimerListener* ForwardTimerValueC(global::AttachedTimerListener* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint RgbaColorToUint(global::osc.RgbaColor* self)
    {
        // Returns the color's first 4 bytes unchanged, read as an unsigned value.
        return ((uint)(*((int*)self)));
    }

    internal static unsafe uint MidiMessageToUint(global::osc.MidiMessage* self)
    {
        // Returns the message's first 4 bytes unchanged, read as an unsigned value.
        return ((uint)(*((int*)self)));
    }

    internal static unsafe ulong TimeTagToUlong(global::osc.TimeTag* self)
    {
        // Reads the tag's first 8 bytes as one 64-bit value.
        return ((ulong)(*((long*)self)));
    }

    internal static unsafe sbyte* SymbolToPointer(global::osc.Symbol* self)
    {
        // The symbol's first word is an address, returned as a character pointer; the characters
        // themselves are not copied.
        return (sbyte*)(*((int*)self));
    }

    internal static int AlignTo4(int x)
    {
        // Rounds x up to the next multiple of 4: 5 gives 8, 8 stays 8, 1 gives 4 and 0 gives 0.
        // Subtracting 1 first keeps exact multiples from moving up, and & -4 clears the low two
        // bits.
        return ((x - 1 & -4) + 4);
    }

    /// <summary>
    /// Lays out the stream state. Word 0 is the buffer start, words 1 and 2 are both the buffer
    /// end, words 3 and 4 are both the start, word 5 is a counter at 0 and byte 24 is a flag at 0.
    /// Example: a buffer at 1000 with capacity 64 gives 1000, 1064, 1064, 1000, 1000, 0.
    /// </summary>
    internal static unsafe global::osc.OutboundPacketStream* InitOutboundStream(global::osc.OutboundPacketStream* self, sbyte* buffer, uint capacity)
    {
        *((int*)self) = ((int)buffer);
        // Computed once and stored in both word 1 and word 2, so the two start out equal.
        int end = (int)(buffer + capacity);
        *(((int*)self) + 1) = end;
        *(((int*)self) + 2) = end;
        *(((int*)self) + 3) = ((int)buffer);
        *(((int*)self) + 4) = ((int)buffer);
        *(((int*)self) + 5) = 0;
        *((sbyte*)self + 24) = 0;
        return self;
    }

    internal static unsafe void ReleaseOutboundStream(global::osc.OutboundPacketStream* self)
    {
        return;
    }

    /// <summary>
    /// Chains element starts through word 5. Each call after the first writes, at beginPtr, the
    /// previous word-5 address measured from the buffer start. It then makes beginPtr the new
    /// word-5 value and returns the address just past that 4-byte offset.
    /// </summary>
    internal static unsafe sbyte* BeginStreamElement(global::osc.OutboundPacketStream* self, sbyte* beginPtr)
    {
        uint _OffsetCounter = ((uint)(*(((int*)self) + 5)));
        
        // On the first call word 5 is zero, so it is set to the buffer start and beginPtr is
        // returned without an offset being written. Example with a buffer at 1000: the first call
        // sets word 5 to 1000, a call at 1040 writes 0 and returns 1044, and a call at 1060 writes
        // 40 and returns 1064.
        if ((_OffsetCounter == 0U))
        {
            *(((int*)self) + 5) = *((int*)self);
            return beginPtr;
        }
        
        *((int*)beginPtr) = ((int)_OffsetCounter - *((int*)self));
        *(((int*)self) + 5) = ((int)beginPtr);
        return beginPtr + 4;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStreamElementOpen(global::osc.OutboundPacketStream* self)
    {
        // True once BeginStreamElement has set word 5; ResetOutboundStream clears it, and
        // IsStreamElementPending tests the same word.
        return *(((int*)self) + 5) != 0;
    }

    internal static unsafe void ResetOutboundStream(global::osc.OutboundPacketStream* self)
    {
        *(((int*)self) + 2) = *(((int*)self) + 1);
        // Returns the stream to the state InitOutboundStream builds, using the start kept in word
        // 0 and the end in word 1. Words 3 and 4 go back to the start, while word 5 and the flag
        // byte go back to zero; the buffer bytes are left as they are.
        int start = *((int*)self);
        *(((int*)self) + 3) = start;
        *(((int*)self) + 4) = start;
        *(((int*)self) + 5) = 0;
        *((sbyte*)self + 24) = 0;
    }

    internal static unsafe uint StreamSize(global::osc.OutboundPacketStream* self)
    {
        // Full buffer capacity, end minus start, whatever has been written; the 64-byte example
        // gives 64.
        return ((uint)(*(((int*)self) + 1) - *((int*)self)));
    }

    internal static unsafe uint StreamBytesWritten(global::osc.OutboundPacketStream* self)
    {
        // Counts the bytes from the buffer start up to word 4.
        uint val = ((uint)(*(((int*)self) + 4) - *((int*)self)));
        
        // While the flag byte is set, the count also includes the span from word 2 to the buffer
        // end, plus one, rounded down to a multiple of 4, and then 4 more.
        if ((*((sbyte*)self + 24) != 0))
        {
            // Example: with word 2 at 1058 and the end at 1064, (6 + 1) & -4 is 4, and adding 4
            // gives 8 extra bytes.
            val += (uint)(*(((int*)self) + 1) - *(((int*)self) + 2) + 1 & -4) + 4;
        }
        
        return val;
    }

    internal static unsafe sbyte* GetStreamBuffer(global::osc.OutboundPacketStream* self)
    {
        return (sbyte*)(*((int*)self));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanEndStreamElement(global::osc.OutboundPacketStream* self)
    {
        // True only when both the flag byte and word 5 are clear, the state right after
        // InitOutboundStream or ResetOutboundStream.
        return (*((sbyte*)self + 24) == 0) && (*(((int*)self) + 5) == 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasStreamFlag(global::osc.OutboundPacketStream* self)
    {
        // Reports only the flag byte at offset 24, which StreamBytesWritten also consults.
        return *((sbyte*)self + 24) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStreamElementPending(global::osc.OutboundPacketStream* self)
    {
        return *(((int*)self) + 5) != 0;
    }

    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        // _N counts 2-byte chars, so << 1 turns it into bytes: 5 chars move 10 bytes. memmove
        // copes with overlapping source and destination.
        return ((char*)(memmove((void*)_S1, (void*)_S2, _N << 1)));
    }

    internal static unsafe char* MoveChars(char* _First1, char* _First2, uint _Count)
    {
        // Same byte conversion and overlap-tolerant move as wmemmove, with the count named _Count.
        return ((char*)(memmove((void*)_First1, (void*)_First2, _Count << 1)));
    }

    internal static unsafe void CopyChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

}
