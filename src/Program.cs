/*
 * Provides pointer-level helpers over native records whose fields sit at fixed byte offsets. The
 * records are OSC packets, bundles and messages, an IP endpoint and UDP socket, TUIO time, point,
 * container, object and cursor records, and the linked node lists that hold listeners, objects,
 * cursors and points. Most helpers read or write an int or float at a constant offset from the
 * pointer they get, so helpers that touch the same record must agree on offsets, for example the
 * status int at offset 60 of a container or object. Iterators, handles and list positions are
 * built by writing a node pointer, or zero, into their first int. Node values sit 8 bytes past the
 * node, after its next and prev links, and the client's lock and unlock helpers must be called in
 * pairs.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

partial class Module1
{
    /// <summary>
    /// Computes in double through Math.Sqrt and narrows the result to float; a negative argument
    /// yields NaN, as Math.Sqrt does.
    /// </summary>
    internal static float sqrtf(float _X) { return (float)Math.Sqrt(_X); }
    /// <summary>
    /// Same double-precision computation as sqrtf under a second name; any precision beyond single
    /// is lost in the final cast.
    /// </summary>
    internal static float sqrt(float _X) { return (float)Math.Sqrt(_X); }
    internal static unsafe void IgnoreBoolStruct(std._Bool_struct* value)
    {
    }
    /// <summary>
    /// Delegates the copy to __ExceptionPtrCopy and returns the target, so assignments can be
    /// chained.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* target, std._Exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(target, _Rhs);
        return target;
    }
    /// <summary>
    /// Returns the caller's buffer unchanged and ignores size, so the caller owns that memory and
    /// must supply a block of at least size bytes.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        return _Where;
    }
    internal static unsafe void delete(void* pointer, void* place)
    {
    }
    /// <summary>
    /// Walks byte by byte to the first zero byte and returns the distance. For the bytes 'a', 'b',
    /// 'c', 0 the loop stops at offset 3 and returns 3, and a pointer straight at a zero byte gives
    /// 0. No bound is applied, so the input must contain a zero byte.
    /// </summary>
    internal static unsafe uint GetStringLength(sbyte* _First)
    {
        sbyte* end = _First;
        while (*end != 0)
        {
            end += 1;
        }
        return (uint)(end - _First);
    }
    /// <summary>
    /// Compares the pointed-to values, not the addresses; the result is marshalled as a one-byte
    /// bool.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IntEquals(int* _Left, int* _Right)
    {
        return *_Left == *_Right;
    }
    /// <summary>
    /// Returns the constant -1 whatever the state of any stream.
    /// </summary>
    internal static int GetEndOfFile()
    {
        return -1;
    }
    internal static unsafe void AdoptIteratorBase0(std._Iterator_base0* iterator, void* parent)
    {
    }
    /// <summary>
    /// Returns null whatever the iterator holds.
    /// </summary>
    internal static unsafe std._Container_base0* GetIteratorBase0Container(std._Iterator_base0* iterator)
    {
        return null;
    }
    /// <summary>
    /// Copies the parent's first int into the iterator's first int. A null parent leaves the
    /// iterator exactly as it was.
    /// </summary>
    internal static unsafe void AdoptIteratorBase12(std._Iterator_base12* iterator, std._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(int*)iterator = *(int*)_Parent;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.UInt64Value* AssignUInt64Value(std.UInt64Value* target, std.UInt64Value* source)
    {
        return target;
    }
    /// <summary>
    /// Casts to the base exception type and hands it to RaiseStdException; RaiseSystemError and
    /// RaiseIosFailure below do the same for their own types.
    /// </summary>
    internal static unsafe void RaiseRuntimeError(std.runtime_error* error)
    {
        RaiseStdException((std.exception*)error);
    }
    /// <summary>
    /// The target takes the same implementation pointer as the source, and its reference count is
    /// raised so both locales share it; the count of the one the target held is lowered.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.locale* AssignLocale(std.locale* target, std.locale* _Right)
    {
        // Both implementation values are read before the target is overwritten, so the old one can
        // still be released afterwards.
        int impl = *(int*)_Right;
        int old = *(int*)target;
        *(int*)target = impl;
        // The new reference is added before the old one is released. On self-assignment impl
        // equals old, so the count goes up and then back down and is never released first.
        AddLocaleReference(impl);
        ReleaseLocaleReference(old);
        return target;
    }
    internal static unsafe void RaiseSystemError(std.system_error* error)
    {
        RaiseStdException((std.exception*)error);
    }
    internal static unsafe void RaiseIosFailure(std.ios_base.failure* failure)
    {
        RaiseStdException((std.exception*)failure);
    }
    /// <summary>
    /// Returns the char pointer stored at byte offset 12 of the exception record; the string itself
    /// is not copied.
    /// </summary>
    internal static unsafe sbyte* GetOscExceptionWhat(osc.Exception* exception)
    {
        return (sbyte*)*(int*)((int)exception + 12);
    }
    /// <summary>
    /// Stores the contents pointer at offset 0 and the byte size at offset 4. The buffer is not
    /// copied, so it must outlive the packet.
    /// </summary>
    internal static unsafe osc.ReceivedPacket* InitReceivedPacket(osc.ReceivedPacket* packet, sbyte* contents, int size)
    {
        *(int*)packet = (int)contents;
        *(int*)((int)packet + 4) = size;
        return packet;
    }
    /// <summary>
    /// The element holds only a pointer to its size field; its contents start 4 bytes after that
    /// field, as GetBundleElementContents computes.
    /// </summary>
    internal static unsafe osc.ReceivedBundleElement* InitReceivedBundleElement(osc.ReceivedBundleElement* element, sbyte* size)
    {
        *(int*)element = (int)size;
        return element;
    }
    /// <summary>
    /// Skips the 4-byte size field at the stored pointer: a size field at address 1000 gives
    /// contents at 1004.
    /// </summary>
    internal static unsafe sbyte* GetBundleElementContents(osc.ReceivedBundleElement* element)
    {
        return (sbyte*)(*(int*)element + 4);
    }
    /// <summary>
    /// The iterator and the element share one layout, a single pointer to the current element's
    /// size field. That shared layout is why the two Get functions below can return the iterator
    /// reinterpreted as an element.
    /// </summary>
    internal static unsafe osc.ReceivedBundleElementIterator* InitBundleElementIterator(osc.ReceivedBundleElementIterator* iterator, sbyte* sizePtr)
    {
        *(int*)iterator = (int)sizePtr;
        return iterator;
    }
    /// <summary>
    /// No copy is made: the returned element is the iterator's own memory, so it changes when the
    /// iterator advances.
    /// </summary>
    internal static unsafe osc.ReceivedBundleElement* GetBundleElementPointer(osc.ReceivedBundleElementIterator* iterator)
    {
        return (osc.ReceivedBundleElement*)iterator;
    }
    internal static unsafe osc.ReceivedBundleElement* GetBundleElementReference(osc.ReceivedBundleElementIterator* iterator)
    {
        return (osc.ReceivedBundleElement*)iterator;
    }
    /// <summary>
    /// Contents start 4 bytes after the current size field, and adding the element size from
    /// GetBundleElementSize lands on the next size field. With a size field at 1000 and a size of
    /// 16, the iterator moves to 1020. The size is read before the store, so it still refers to the
    /// current element.
    /// </summary>
    internal static unsafe void AdvanceBundleElementIterator(osc.ReceivedBundleElementIterator* iterator)
    {
        sbyte* contents = (sbyte*)(*(int*)iterator + 4);
        *(int*)iterator = (int)(contents + GetBundleElementSize((osc.ReceivedBundleElement*)iterator));
    }
    /// <summary>
    /// Compares only the stored pointers, so two iterators are equal exactly when they point at the
    /// same size field.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool BundleElementIteratorIsEqualTo(osc.ReceivedBundleElementIterator* iterator, osc.ReceivedBundleElementIterator* rhs)
    {
        return *(int*)iterator == *(int*)rhs;
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool BundleElementIteratorEqual(osc.ReceivedBundleElementIterator* lhs, osc.ReceivedBundleElementIterator* rhs)
    {
        return *(int*)lhs == *(int*)rhs;
    }
    /// <summary>
    /// The negation of BundleElementIteratorEqual, used to stop a walk from begin to end.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool BundleElementIteratorNotEqual(osc.ReceivedBundleElementIterator* lhs, osc.ReceivedBundleElementIterator* rhs)
    {
        return *(int*)lhs != *(int*)rhs;
    }
    /// <summary>
    /// Stores the type-tag pointer at offset 0 and the argument data pointer at offset 4. The
    /// argument iterator uses the same layout, which lets GetArgumentPointer reinterpret one as the
    /// other.
    /// </summary>
    internal static unsafe osc.ReceivedMessageArgument* InitMessageArgument(osc.ReceivedMessageArgument* argument_, sbyte* typeTag, sbyte* argument)
    {
        *(int*)argument_ = (int)typeTag;
        *(int*)((int)argument_ + 4) = (int)argument;
        return argument_;
    }
    internal static unsafe osc.ReceivedMessageArgumentIterator* InitArgumentIterator(osc.ReceivedMessageArgumentIterator* iterator, sbyte* typeTags, sbyte* arguments)
    {
        *(int*)iterator = (int)typeTags;
        *(int*)((int)iterator + 4) = (int)arguments;
        return iterator;
    }
    /// <summary>
    /// Returns the iterator's own memory as the current argument, so no copy is taken.
    /// </summary>
    internal static unsafe osc.ReceivedMessageArgument* GetArgumentPointer(osc.ReceivedMessageArgumentIterator* iterator)
    {
        return (osc.ReceivedMessageArgument*)iterator;
    }
    /// <summary>
    /// Compares only the type-tag pointers at offset 0. This is why GetArgumentsEnd can leave its
    /// argument pointer at zero and still match an iterator that has reached the end of the tags.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ArgumentIteratorIsEqualTo(osc.ReceivedMessageArgumentIterator* iterator, osc.ReceivedMessageArgumentIterator* rhs)
    {
        return *(int*)iterator == *(int*)rhs;
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ArgumentIteratorEqual(osc.ReceivedMessageArgumentIterator* lhs, osc.ReceivedMessageArgumentIterator* rhs)
    {
        return *(int*)lhs == *(int*)rhs;
    }
    /// <summary>
    /// True when the int at offset 0 of the stream equals the int at offset 8.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsArgumentStreamAtEnd(osc.ReceivedMessageArgumentStream* stream)
    {
        return *(int*)stream == *(int*)((int)stream + 8);
    }
    /// <summary>
    /// The address pattern pointer is the message's first field and is returned as is.
    /// </summary>
    internal static unsafe sbyte* GetMessageAddressPattern(osc.ReceivedMessage* message)
    {
        return (sbyte*)*(int*)message;
    }
    /// <summary>
    /// Builds the begin iterator from the type-tag pointer at message offset 4 and the argument
    /// pointer at offset 12.
    /// </summary>
    internal static unsafe osc.ReceivedMessageArgumentIterator* GetArgumentsBegin(osc.ReceivedMessage* message, osc.ReceivedMessageArgumentIterator* result)
    {
        *(int*)result = *(int*)((int)message + 4);
        *(int*)((int)result + 4) = *(int*)((int)message + 12);
        return result;
    }
    /// <summary>
    /// The end iterator takes the pointer at message offset 8 as its type-tag position and zero as
    /// its argument pointer. Equality reads only the first field, so the zero never takes part in a
    /// comparison.
    /// </summary>
    internal static unsafe osc.ReceivedMessageArgumentIterator* GetArgumentsEnd(osc.ReceivedMessage* message, osc.ReceivedMessageArgumentIterator* result)
    {
        *(int*)result = *(int*)((int)message + 8);
        *(int*)((int)result + 4) = 0;
        return result;
    }
    /// <summary>
    /// Begin is the pointer stored at the bundle's offset 0 plus 8 bytes: a stored pointer of 2000
    /// gives a first size field at 2008.
    /// </summary>
    internal static unsafe osc.ReceivedBundleElementIterator* GetBundleElementsBegin(osc.ReceivedBundle* bundle, osc.ReceivedBundleElementIterator* result)
    {
        *(int*)result = *(int*)bundle + 8;
        return result;
    }
    /// <summary>
    /// End is the pointer stored at offset 4; a walk advances from begin until
    /// BundleElementIteratorEqual matches this value.
    /// </summary>
    internal static unsafe osc.ReceivedBundleElementIterator* GetBundleElementsEnd(osc.ReceivedBundle* bundle, osc.ReceivedBundleElementIterator* result)
    {
        *(int*)result = *(int*)((int)bundle + 4);
        return result;
    }
    /// <summary>
    /// Writes the address's bit pattern as an int at offset 0 and the port at offset 4.
    /// </summary>
    internal static unsafe IpEndpointName* InitEndpoint(IpEndpointName* endpoint, uint ipAddress_, int port_)
    {
        *(int*)endpoint = (int)ipAddress_;
        *(int*)((int)endpoint + 4) = port_;
        return endpoint;
    }
    /// <summary>
    /// The multiplexer is embedded at byte offset 8 of the socket. ClientThreadProc reaches the
    /// same multiplexer through a socket pointer held at offset 4 of its argument.
    /// </summary>
    internal static unsafe void RunListeningSocket(UdpListeningReceiveSocket* socket)
    {
        RunMultiplexer((SocketReceiveMultiplexer*)((int)socket + 8));
    }
    /// <summary>
    /// Calls BreakMultiplexer on the same embedded multiplexer that RunListeningSocket and
    /// ClientThreadProc run.
    /// </summary>
    internal static unsafe void BreakListeningSocket(UdpListeningReceiveSocket* socket)
    {
        BreakMultiplexer((SocketReceiveMultiplexer*)((int)socket + 8));
    }
    /// <summary>
    /// Writes zero seconds at offset 0 and zero microseconds at offset 4; ResetTuioTime writes the
    /// same two zeros into an existing time.
    /// </summary>
    internal static unsafe TUIO.TuioTime* InitTuioTime(TUIO.TuioTime* time)
    {
        *(int*)time = 0;
        *(int*)((int)time + 4) = 0;
        return time;
    }
    internal static unsafe void DestroyTuioTime(TUIO.TuioTime* time)
    {
    }
    /// <summary>
    /// Stores both values as given, with no normalization: 1 second with 1500000 microseconds stays
    /// that way.
    /// </summary>
    internal static unsafe TUIO.TuioTime* InitTuioTime(TUIO.TuioTime* time, int sec, int usec)
    {
        *(int*)time = sec;
        *(int*)((int)time + 4) = usec;
        return time;
    }
    internal static unsafe void ResetTuioTime(TUIO.TuioTime* time)
    {
        *(int*)time = 0;
        *(int*)((int)time + 4) = 0;
    }
    /// <summary>
    /// Seconds are the int at offset 0 and microseconds the int at offset 4, matching both
    /// InitTuioTime overloads.
    /// </summary>
    internal static unsafe int GetTuioTimeSeconds(TUIO.TuioTime* time)
    {
        return *(int*)time;
    }
    internal static unsafe int GetTuioTimeMicroseconds(TUIO.TuioTime* time)
    {
        return *(int*)((int)time + 4);
    }
    /// <summary>
    /// Integer division drops the sub-millisecond part before adding. For example, 2 seconds and
    /// 1500 microseconds give 1500/1000 = 1 plus 2000, for a result of 2001. The seconds product is
    /// an int, so more than about 2147483 seconds overflows.
    /// </summary>
    internal static unsafe int GetTuioTimeTotalMilliseconds(TUIO.TuioTime* time)
    {
        return *(int*)((int)time + 4) / 1000 + *(int*)time * 1000;
    }
    internal static unsafe void InitEmptyTuioPoint(TUIO.TuioPoint* point)
    {
    }
    /// <summary>
    /// Writes x at offset 0 and y at offset 4, the same slots that GetTuioPointX and GetTuioPointY
    /// read.
    /// </summary>
    internal static unsafe void UpdateTuioPoint(TUIO.TuioPoint* point, float xp, float yp)
    {
        *(float*)point = xp;
        *(float*)((int)point + 4) = yp;
    }
    internal static unsafe float GetTuioPointX(TUIO.TuioPoint* point)
    {
        return *(float*)point;
    }
    internal static unsafe float GetTuioPointY(TUIO.TuioPoint* point)
    {
        return *(float*)((int)point + 4);
    }
    /// <summary>
    /// Euclidean distance: the squares are summed in double, narrowed to float, then square-rooted.
    /// A point at (3, 4) measured from (0, 0) gives 5.
    /// </summary>
    internal static unsafe float GetTuioPointDistance(TUIO.TuioPoint* point, float xp, float yp)
    {
        float dx = *(float*)point - xp;
        float dy = *(float*)((int)point + 4) - yp;
        return (float)Math.Sqrt((float)((double)dx * dx + (double)dy * dy));
    }
    /// <summary>
    /// Same computation, taking the other point's x and y from its offsets 0 and 4.
    /// </summary>
    internal static unsafe float GetTuioPointDistance(TUIO.TuioPoint* point, TUIO.TuioPoint* tpoint)
    {
        float dx = *(float*)point - *(float*)tpoint;
        float dy = *(float*)((int)point + 4) - *(float*)((int)tpoint + 4);
        return (float)Math.Sqrt((float)((double)dx * dx + (double)dy * dy));
    }
    /// <summary>
    /// Reads the int at offset 28. The neighbouring accessors read floats at offsets 32, 36, 40 and
    /// 44 and the status int at 60 of the same record.
    /// </summary>
    internal static unsafe int GetContainerSessionId(TUIO.TuioContainer* container)
    {
        return *(int*)((int)container + 28);
    }
    internal static unsafe float GetContainerXSpeed(TUIO.TuioContainer* container)
    {
        return *(float*)((int)container + 32);
    }
    internal static unsafe float GetContainerYSpeed(TUIO.TuioContainer* container)
    {
        return *(float*)((int)container + 36);
    }
    /// <summary>
    /// The position comes from the floats at container offsets 4 and 8, not 0 and 4 as in a bare
    /// point. It is written into the caller's result through InitTuioPoint and then returned.
    /// </summary>
    internal static unsafe TUIO.TuioPoint* GetContainerPosition(TUIO.TuioContainer* container, TUIO.TuioPoint* result)
    {
        InitTuioPoint(result, *(float*)((int)container + 4), *(float*)((int)container + 8));
        return result;
    }
    internal static unsafe float GetContainerMotionSpeed(TUIO.TuioContainer* container)
    {
        return *(float*)((int)container + 40);
    }
    internal static unsafe float GetContainerMotionAccel(TUIO.TuioContainer* container)
    {
        return *(float*)((int)container + 44);
    }
    /// <summary>
    /// Returns the raw status int; IsContainerMoving and IsTuioObjectMoving test this same field.
    /// </summary>
    internal static unsafe int GetContainerStatus(TUIO.TuioContainer* container)
    {
        return *(int*)((int)container + 60);
    }
    /// <summary>
    /// Only status values 1 and 2 count here. IsTuioObjectMoving also accepts 5, which
    /// UpdateTuioObject may set.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsContainerMoving(TUIO.TuioContainer* container)
    {
        int status = *(int*)((int)container + 60);
        switch (status)
        {
            case 1:
            case 2:
                return true;
        }
        return false;
    }
    /// <summary>
    /// The container update runs first and may change the status at offset 60. Only afterwards are
    /// angle, rs and ra written to the floats at 68, 72 and 76.
    /// </summary>
    internal static unsafe void UpdateTuioObject(TUIO.TuioObject* tobj, TUIO.TuioTime ttime, float xp, float yp, float angle, float xs, float ys, float rs, float ma, float ra)
    {
        UpdateTuioContainer((TUIO.TuioContainer*)tobj, ttime, xp, yp, xs, ys, ma);
        *(float*)((int)tobj + 68) = angle;
        *(float*)((int)tobj + 72) = rs;
        *(float*)((int)tobj + 76) = ra;
        // A nonzero ra turns status 3 into 5. After that, IsTuioObjectMoving reports true for the
        // record while IsContainerMoving on the same record reports false.
        if (ra != 0.0 && *(int*)((int)tobj + 60) == 3)
        {
            *(int*)((int)tobj + 60) = 5;
        }
    }
    /// <summary>
    /// Same steps as the overload above, but through the container update that takes no time
    /// argument.
    /// </summary>
    internal static unsafe void UpdateTuioObject(TUIO.TuioObject* tobj, float xp, float yp, float angle, float xs, float ys, float rs, float ma, float ra)
    {
        UpdateTuioContainer((TUIO.TuioContainer*)tobj, xp, yp, xs, ys, ma);
        *(float*)((int)tobj + 68) = angle;
        *(float*)((int)tobj + 72) = rs;
        *(float*)((int)tobj + 76) = ra;
        if (ra != 0.0 && *(int*)((int)tobj + 60) == 3)
        {
            *(int*)((int)tobj + 60) = 5;
        }
    }
    /// <summary>
    /// Feeds the record's own position, from offsets 4 and 8, and angle, from offset 68, back
    /// through the UpdateTuioObject overload that takes a time, position and angle.
    /// </summary>
    internal static unsafe void StopTuioObject(TUIO.TuioObject* tobj, TUIO.TuioTime ttime)
    {
        UpdateTuioObject(tobj, ttime, *(float*)((int)tobj + 4), *(float*)((int)tobj + 8), *(float*)((int)tobj + 68));
    }
    /// <summary>
    /// Reads the int at offset 64; GetTuioCursorId reads the same offset of a cursor record.
    /// </summary>
    internal static unsafe int GetTuioObjectSymbolId(TUIO.TuioObject* tobj)
    {
        return *(int*)((int)tobj + 64);
    }
    /// <summary>
    /// Returns the float at offset 68, the slot both UpdateTuioObject overloads fill from angle and
    /// StopTuioObject passes back in.
    /// </summary>
    internal static unsafe float GetTuioObjectAngle(TUIO.TuioObject* tobj)
    {
        return *(float*)((int)tobj + 68);
    }
    internal static unsafe float GetTuioObjectRotationSpeed(TUIO.TuioObject* tobj)
    {
        return *(float*)((int)tobj + 72);
    }
    internal static unsafe float GetTuioObjectRotationAccel(TUIO.TuioObject* tobj)
    {
        return *(float*)((int)tobj + 76);
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTuioObjectMoving(TUIO.TuioObject* tobj)
    {
        int status = *(int*)((int)tobj + 60);
        switch (status)
        {
            case 1:
            case 2:
            case 5:
                return true;
        }
        return false;
    }
    internal static unsafe int GetTuioCursorId(TUIO.TuioCursor* tcur)
    {
        return *(int*)((int)tcur + 64);
    }
    /// <summary>
    /// Thread entry: the argument holds a socket pointer at offset 4, and the multiplexer at offset
    /// 8 of that socket runs until RunMultiplexer returns. The thread then exits with code 0.
    /// </summary>
    internal static unsafe uint ClientThreadProc(void* obj)
    {
        RunMultiplexer((SocketReceiveMultiplexer*)(*(int*)((int)obj + 4) + 8));
        return 0;
    }
    /// <summary>
    /// The byte at client offset 145 switches locking on; when it is zero, both lock and unlock do
    /// nothing. uint.MaxValue is the infinite timeout, so the caller blocks until the mutex handle
    /// at offset 136 is free.
    /// </summary>
    internal static unsafe void LockObjectList(TUIO.TuioClient* client)
    {
        if (*(byte*)((int)client + 145) != 0)
        {
            WaitForSingleObject(*(int*)((int)client + 136), uint.MaxValue);
        }
    }
    /// <summary>
    /// Must follow LockObjectList on the same thread with the flag byte unchanged. A Win32 mutex
    /// can only be released by its owning thread, and a changed flag would leave the calls
    /// unpaired.
    /// </summary>
    internal static unsafe void UnlockObjectList(TUIO.TuioClient* client)
    {
        if (*(byte*)((int)client + 145) != 0)
        {
            ReleaseMutex(*(int*)((int)client + 136));
        }
    }
    /// <summary>
    /// The cursor list uses a second mutex handle at offset 140, so the object and cursor lists are
    /// locked independently of each other.
    /// </summary>
    internal static unsafe void LockCursorList(TUIO.TuioClient* client)
    {
        if (*(byte*)((int)client + 145) != 0)
        {
            WaitForSingleObject(*(int*)((int)client + 140), uint.MaxValue);
        }
    }
    /// <summary>
    /// Pairs with LockCursorList under the same flag byte at offset 145.
    /// </summary>
    internal static unsafe void UnlockCursorList(TUIO.TuioClient* client)
    {
        if (*(byte*)((int)client + 145) != 0)
        {
            ReleaseMutex(*(int*)((int)client + 140));
        }
    }
    /// <summary>
    /// Copies the list's first int, its head node pointer, into the iterator.
    /// </summary>
    internal static unsafe std.ListenerIteratorBase* GetListenerListBegin(std.ListenerList* list, std.ListenerIteratorBase* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    /// <summary>
    /// Removes every node whose value equals the given listener, so duplicates go too. The list is
    /// circular around a head node: the walk starts at the head's next and stops on returning to
    /// the head. An empty list, whose head points to itself, is left untouched.
    /// </summary>
    internal static unsafe void RemoveListenerFromList(std.ListenerList* list, TUIO.TuioListener** _Val_arg)
    {
        std.ListenerNode._Node* _Pnode;
        std.ListenerNode._Node* _First;
        std.ListenerNode._Node* _Next;
        // The value is copied before the walk, so the comparison stays the same even if _Val_arg
        // points into a node that gets deleted.
        TUIO.TuioListener* _Val = *_Val_arg;
        _First = (std.ListenerNode._Node*)*(int*)list;
        _Pnode = (std.ListenerNode._Node*)*(int*)_First;
        if (_Pnode != _First)
        {
            do
            {
                // Node layout is next at 0, prev at 4 and value at 8.
                if (*(TUIO.TuioListener**)((int)_Pnode + 8) == _Val)
                {
                    std.ListenerNode._Node* _Prev;
                    // Next is saved before the node is freed, because it cannot be read from freed
                    // memory. The two neighbours are then linked to each other to close the gap.
                    _Next = (std.ListenerNode._Node*)*(int*)_Pnode;
                    _Prev = (std.ListenerNode._Node*)*(int*)((int)_Pnode + 4);
                    *(int*)_Prev = (int)_Next;
                    *(int*)((int)_Next + 4) = (int)_Prev;
                    // After the node is freed, the element count at list offset 4 drops by one,
                    // and the walk resumes at the saved next node.
                    delete(_Pnode);
                    *(int*)((int)list + 4) = *(int*)((int)list + 4) - 1;
                    _Pnode = _Next;
                }
                else
                {
                    _Pnode = (std.ListenerNode._Node*)*(int*)_Pnode;
                }
            }
            while (_Pnode != _First);
        }
    }
    /// <summary>
    /// Like the other Begin helpers below, this copies the list's first int into the result.
    /// </summary>
    internal static unsafe std.ObjectListPosition* GetObjectListBegin(std.ObjectList* list, std.ObjectListPosition* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    internal static unsafe std.ObjectIteratorBase* GetSourceListBegin(std.SourceList* list, std.ObjectIteratorBase* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    internal static unsafe std.CursorListPosition* GetCursorListBegin(std.CursorList* list, std.CursorListPosition* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    /// <summary>
    /// The element count lives at list offset 4, the same field that IsCursorListEmpty tests.
    /// </summary>
    internal static unsafe uint GetCursorListSize(std.CursorList* list)
    {
        return (uint)*(int*)((int)list + 4);
    }
    /// <summary>
    /// A zero node pointer marks a position that refers to no node.
    /// </summary>
    internal static unsafe std.ObjectListPosition* InitObjectListPosition(std.ObjectListPosition* position)
    {
        *(int*)position = 0;
        return position;
    }
    /// <summary>
    /// Returns the address of the value slot 8 bytes into the node, so writing through it changes
    /// the stored element.
    /// </summary>
    internal static unsafe TUIO.TuioObject** GetObjectAtPosition(std.ObjectListPosition* position)
    {
        return (TUIO.TuioObject**)(*(int*)position + 8);
    }
    /// <summary>
    /// Iterators compare equal when they hold the same node pointer; the same rule holds for every
    /// iterator comparison below.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ObjectIteratorEqual(std.ObjectIterator* iterator, std.ObjectIterator* _Right)
    {
        return *(int*)iterator == *(int*)_Right;
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ObjectIteratorNotEqual(std.ObjectIterator* iterator, std.ObjectIterator* _Right)
    {
        return *(int*)iterator != *(int*)_Right;
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IntNodeIteratorEqual(std.IntNodeIterator* iterator, std.IntNodeIterator* _Right)
    {
        return *(int*)iterator == *(int*)_Right;
    }
    internal static unsafe TUIO.TuioListener** GetListenerAtIterator(std.ListenerIteratorBase* iterator)
    {
        return (TUIO.TuioListener**)(*(int*)iterator + 8);
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListenerIteratorNotEqual(std.ListenerIterator* iterator, std.ListenerIterator* _Right)
    {
        return *(int*)iterator != *(int*)_Right;
    }
    /// <summary>
    /// Zero marks a cursor position that refers to no node.
    /// </summary>
    internal static unsafe std.CursorListPosition* InitCursorListPosition(std.CursorListPosition* position)
    {
        *(int*)position = 0;
        return position;
    }
    /// <summary>
    /// The value slot is 8 bytes past the node, after its next and prev links.
    /// </summary>
    internal static unsafe TUIO.TuioCursor** GetCursorAtPosition(std.CursorListPosition* position)
    {
        return (TUIO.TuioCursor**)(*(int*)position + 8);
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CursorIteratorEqual(std.CursorIterator* iterator, std.CursorIterator* _Right)
    {
        return *(int*)iterator == *(int*)_Right;
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CursorIteratorNotEqual(std.CursorIterator* iterator, std.CursorIterator* _Right)
    {
        return *(int*)iterator != *(int*)_Right;
    }
    /// <summary>
    /// Allocator assignment leaves the target as it is and returns it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.AllocatorReference* AssignAllocatorRef(std.AllocatorReference* target, std.AllocatorReference* source)
    {
        return target;
    }
    internal static unsafe std.PointIterator* GetPointListBegin(std.PointList* list, std.PointIterator* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    internal static unsafe std.IteratorBase* GetPointListBegin(std.PointList* list, std.IteratorBase* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    /// <summary>
    /// Frees the block whose pointer sits in the storage's first field.
    /// </summary>
    internal static unsafe void FreePointNodeList(std.PointNodeList* storage)
    {
        delete((void*)*(int*)storage);
    }
    internal static unsafe std.PointNodeAllocatorTag* AssignPointNodeAllocatorTag(std.PointNodeAllocatorTag* target)
    {
        return target;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.PointNodeAllocatorTag* AssignPointNodeAllocatorTag(std.PointNodeAllocatorTag* target, std.PointNodeAllocatorTag* source)
    {
        return target;
    }
    internal static unsafe void FreeListenerNodeList(std.ListenerNodeList* storage)
    {
        delete((void*)*(int*)storage);
    }
    /// <summary>
    /// Returns the address of the link itself, so callers can both read it and rewrite it.
    /// </summary>
    internal static unsafe std.ListenerNode._Node** GetListenerNodeNext(std.ListenerNode._Node* _Pnode)
    {
        return (std.ListenerNode._Node**) _Pnode;
    }
    /// <summary>
    /// The prev link is the pointer at node offset 4.
    /// </summary>
    internal static unsafe std.ListenerNode._Node** GetListenerNodePrev(std.ListenerNode._Node* _Pnode)
    {
        return (std.ListenerNode._Node**)((int)_Pnode + 4);
    }
    internal static unsafe std.ListenerAllocator* AssignListenerAllocator(std.ListenerAllocator* target)
    {
        return target;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ListenerAllocator* AssignListenerAllocator(std.ListenerAllocator* target, std.ListenerAllocator* source)
    {
        return target;
    }
    /// <summary>
    /// The count argument is ignored, and the single node is freed by itself.
    /// </summary>
    internal static unsafe void DeallocateListenerNode(std.ListenerNodeAllocator* allocator, std.ListenerNode._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }
    internal static unsafe std.ObjectIterator* GetObjectListUncheckedBegin(std.ObjectList* list, std.ObjectIterator* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    /// <summary>
    /// Frees the block pointed to by the storage's first field, as FreeCursorNodeStorage does.
    /// </summary>
    internal static unsafe void FreeObjectNodeStorage(std.ObjectNodeStorage* storage)
    {
        delete((void*)*(int*)storage);
    }
    /// <summary>
    /// Same node layout as the listener nodes: next at 0 and prev at 4.
    /// </summary>
    internal static unsafe std.ObjectNode._Node** GetObjectNodeNext(std.ObjectNode._Node* _Pnode)
    {
        return (std.ObjectNode._Node**)_Pnode;
    }
    internal static unsafe std.ObjectNode._Node** GetObjectNodePrev(std.ObjectNode._Node* _Pnode)
    {
        return (std.ObjectNode._Node**)((int)_Pnode + 4);
    }
    internal static unsafe std.ObjectAllocator* AssignObjectAllocator(std.ObjectAllocator* target)
    {
        return target;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ObjectAllocator* AssignObjectAllocator(std.ObjectAllocator* target, std.ObjectAllocator* source)
    {
        return target;
    }
    internal static unsafe void DeallocateObjectNode(std.ObjectNodeAllocator* allocator, std.ObjectNode._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }
    internal static unsafe void FreeObjectNodeList(std.ObjectNodeList* storage)
    {
        delete((void*)*(int*)storage);
    }
    internal static unsafe std.IntNode._Node** GetIntNodeNext(std.IntNode._Node* _Pnode)
    {
        return (std.IntNode._Node**)_Pnode;
    }
    internal static unsafe std.IntNode._Node** GetIntNodePrev(std.IntNode._Node* _Pnode)
    {
        return (std.IntNode._Node**)((int)_Pnode + 4);
    }
    internal static unsafe std.IntAllocator* AssignIntAllocator(std.IntAllocator* target)
    {
        return target;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.IntAllocator* AssignIntAllocator(std.IntAllocator* target, std.IntAllocator* source)
    {
        return target;
    }
    internal static unsafe void DeallocateIntNode(std.IntNodeAllocator* allocator, std.IntNode._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }
    internal static unsafe std.CursorIterator* GetCursorListUncheckedBegin(std.CursorList* list, std.CursorIterator* result)
    {
        *(int*)result = *(int*)list;
        return result;
    }
    internal static unsafe void FreeCursorNodeStorage(std.CursorNodeStorage* storage)
    {
        delete((void*)*(int*)storage);
    }
    internal static unsafe std.CursorNode._Node** GetCursorNodeNext(std.CursorNode._Node* _Pnode)
    {
        return (std.CursorNode._Node**)_Pnode;
    }
    internal static unsafe std.CursorNode._Node** GetCursorNodePrev(std.CursorNode._Node* _Pnode)
    {
        return (std.CursorNode._Node**)((int)_Pnode + 4);
    }
    internal static unsafe std.CursorAllocator* AssignCursorAllocator(std.CursorAllocator* target)
    {
        return target;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.CursorAllocator* AssignCursorAllocator(std.CursorAllocator* target, std.CursorAllocator* source)
    {
        return target;
    }
    internal static unsafe void DeallocateCursorNode(std.CursorNodeAllocator* allocator, std.CursorNode._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// The storage argument is ignored; only the node pointer is kept.
    /// </summary>
    internal static unsafe std.ObjectListPosition* InitObjectListPosition(std.ObjectListPosition* position, std.ObjectNode._Node* _Pnode, std.ObjectNodeStorage* _Plist)
    {
        *(int*)position = (int)_Pnode;
        return position;
    }
    internal static unsafe std.ObjectIterator* InitObjectIterator(std.ObjectIterator* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }
    /// <summary>
    /// Dereferences the stored node pointer and steps 8 bytes to its value slot.
    /// </summary>
    internal static unsafe TUIO.TuioObject** GetObjectAtIterator(std.ObjectIterator* iterator)
    {
        return (TUIO.TuioObject**)(*(int*)iterator + 8);
    }
    /// <summary>
    /// Reads back the node pointer that InitObjectNodeHandle stored.
    /// </summary>
    internal static unsafe std.ObjectNode._Node* GetObjectNodeFromHandle(std.ObjectNodeHandle* handle)
    {
        return (std.ObjectNode._Node*)*(int*)handle;
    }
    /// <summary>
    /// Only the node pointer is stored; the list argument is not used.
    /// </summary>
    internal static unsafe std.ObjectIteratorBase* InitObjectIteratorBase(std.ObjectIteratorBase* iterator, std.IntNode._Node* _Pnode, std.ObjectNodeList* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    internal static unsafe std.ListenerIteratorBase* InitListenerIteratorBase(std.ListenerIteratorBase* iterator, std.ListenerNode._Node* _Pnode, std.ListenerNodeList* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    /// <summary>
    /// The same value-slot arithmetic as GetListenerNodeValue, starting from an iterator.
    /// </summary>
    internal static unsafe TUIO.TuioListener** GetListenerAtListenerIterator(std.ListenerIterator* iterator)
    {
        return (TUIO.TuioListener**)(*(int*)iterator + 8);
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListenerIteratorEqual(std.ListenerIterator* iterator, std.ListenerIterator* _Right)
    {
        return *(int*)iterator == *(int*)_Right;
    }
    internal static unsafe std.CursorListPosition* InitCursorListPosition(std.CursorListPosition* position, std.CursorNode._Node* _Pnode, std.CursorNodeStorage* _Plist)
    {
        *(int*)position = (int)_Pnode;
        return position;
    }
    internal static unsafe std.CursorIterator* InitCursorIterator(std.CursorIterator* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }
    /// <summary>
    /// Dereferences the iterator's node pointer and steps 8 bytes to its value slot.
    /// </summary>
    internal static unsafe TUIO.TuioCursor** GetCursorAtIterator(std.CursorIterator* iterator)
    {
        return (TUIO.TuioCursor**)(*(int*)iterator + 8);
    }
    internal static unsafe std.CursorNode._Node* GetCursorNodeFromHandle(std.CursorNodeHandle* handle)
    {
        return (std.CursorNode._Node*)*(int*)handle;
    }
    /// <summary>
    /// The point value sits 8 bytes past the node, after the two links.
    /// </summary>
    internal static unsafe TUIO.TuioPoint* GetPointAtIterator(std.PointIterator* iterator)
    {
        return (TUIO.TuioPoint*)(*(int*)iterator + 8);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.SpareAllocator* AssignSpareAllocator(std.SpareAllocator* target, std.SpareAllocator* source)
    {
        return target;
    }
    internal static unsafe std.PointNode._Node** GetPointNodeNext(std.PointNode._Node* _Pnode)
    {
        return (std.PointNode._Node**)_Pnode;
    }
    internal static unsafe std.PointNode._Node** GetPointNodePrev(std.PointNode._Node* _Pnode)
    {
        return (std.PointNode._Node**)((int)_Pnode + 4);
    }
    /// <summary>
    /// Returns the node unchanged; the allocator argument is not used.
    /// </summary>
    internal static unsafe std.PointNode* InitPointNode(std.PointNode* node, std.PointNodeAllocatorTag* _Al)
    {
        return node;
    }
    internal static unsafe void DeallocatePointNode(std.PointNodeAllocator* allocator, std.PointNode._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Passes _Count through and 0 as the second argument of AllocatePointNodeMemory.
    /// </summary>
    internal static unsafe std.PointNode._Node* AllocatePointNode(std.PointNodeAllocator* allocator, uint _Count)
    {
        return AllocatePointNodeMemory(_Count, 0);
    }
    internal static unsafe TUIO.TuioListener** GetListenerNodeValue(std.ListenerNode._Node* _Pnode)
    {
        return (TUIO.TuioListener**)((int)_Pnode + 8);
    }
    internal static unsafe std.ListenerNode* InitListenerNode(std.ListenerNode* node, std.ListenerAllocator* _Al)
    {
        return node;
    }
    internal static unsafe std.ListenerNode._Node* AllocateListenerNode(std.ListenerNodeAllocator* allocator, uint _Count)
    {
        return AllocateListenerNodeMemory(_Count, 0);
    }
    /// <summary>
    /// Empty means the count at offset 4 is zero; the head node is not inspected.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsObjectListEmpty(std.ObjectList* list)
    {
        return *(int*)((int)list + 4) == 0;
    }
    /// <summary>
    /// Forwards every argument unchanged to SpliceObjectNodes.
    /// </summary>
    internal static unsafe void SpliceObjectList(std.ObjectList* list, std.ObjectIterator _Where, std.ObjectList* _Right, std.ObjectIterator _First, std.ObjectIterator _Last, uint _Count)
    {
        SpliceObjectNodes(list, _Where, _Right, _First, _Last, _Count);
    }
    internal static unsafe TUIO.TuioObject** GetObjectNodeValue(std.ObjectNode._Node* _Pnode)
    {
        return (TUIO.TuioObject**)((int)_Pnode + 8);
    }
    internal static unsafe std.ObjectNode* InitObjectNode(std.ObjectNode* node, std.ObjectAllocator* _Al)
    {
        return node;
    }
    internal static unsafe std.ObjectNode._Node* AllocateObjectNode(std.ObjectNodeAllocator* allocator, uint _Count)
    {
        return AllocateObjectNodeMemory(_Count, 0);
    }
    internal static unsafe std.IntNode* InitIntNode(std.IntNode* node, std.IntAllocator* _Al)
    {
        return node;
    }
    internal static unsafe std.IntNode._Node* AllocateIntNode(std.IntNodeAllocator* allocator, uint _Count)
    {
        return AllocateIntNodeMemory(_Count, 0);
    }
    [return:MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCursorListEmpty(std.CursorList* list)
    {
        return *(int*)((int)list + 4) == 0;
    }
    /// <summary>
    /// Forwards every argument unchanged to SpliceCursorNodes.
    /// </summary>
    internal static unsafe void SpliceCursorList(std.CursorList* list, std.CursorIterator _Where, std.CursorList* _Right, std.CursorIterator _First, std.CursorIterator _Last, uint _Count)
    {
        SpliceCursorNodes(list, _Where, _Right, _First, _Last, _Count);
    }
    internal static unsafe TUIO.TuioCursor** GetCursorNodeValue(std.CursorNode._Node* _Pnode)
    {
        return (TUIO.TuioCursor**)((int)_Pnode + 8);
    }
    internal static unsafe std.CursorNode* InitCursorNode(std.CursorNode* node, std.CursorAllocator* _Al)
    {
        return node;
    }
    internal static unsafe std.CursorNode._Node* AllocateCursorNode(std.CursorNodeAllocator* allocator, uint _Count)
    {
        return AllocateCursorNodeMemory(_Count, 0);
    }
    internal static unsafe std.ObjectIterator* InitObjectIterator(std.ObjectIterator* iterator, std.ObjectNode._Node* _Pnode, std.ObjectNodeStorage* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    /// <summary>
    /// A zero handle refers to no node.
    /// </summary>
    internal static unsafe std.ObjectNodeHandle* InitObjectNodeHandle(std.ObjectNodeHandle* handle)
    {
        *(int*)handle = 0;
        return handle;
    }
    internal static unsafe std.IntNodeIterator* InitIntNodeIterator(std.IntNodeIterator* iterator, std.IntNode._Node* _Pnode, std.ObjectNodeList* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    /// <summary>
    /// Reads the node pointer stored by InitObjectNodeCursor.
    /// </summary>
    internal static unsafe std.IntNode._Node* GetNodeFromObjectNodeCursor(std.ObjectNodeCursor* cursor)
    {
        return (std.IntNode._Node*)*(int*)cursor;
    }
    internal static unsafe std.ListenerIterator* InitListenerIterator(std.ListenerIterator* iterator, std.ListenerNode._Node* _Pnode, std.ListenerNodeList* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    internal static unsafe std.ListenerNode._Node* GetNodeFromListenerNodeCursor(std.ListenerNodeCursor* cursor)
    {
        return (std.ListenerNode._Node*)*(int*)cursor;
    }
    internal static unsafe std.CursorIterator* InitCursorIterator(std.CursorIterator* iterator, std.CursorNode._Node* _Pnode, std.CursorNodeStorage* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    internal static unsafe std.CursorNodeHandle* InitCursorNodeHandle(std.CursorNodeHandle* handle)
    {
        *(int*)handle = 0;
        return handle;
    }
    internal static unsafe std.PointIterator* InitPointIterator(std.PointIterator* iterator, std.PointNode._Node* _Pnode, std.PointNodeList* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    internal static unsafe std.IteratorBase* InitIteratorBase(std.IteratorBase* iterator, std.PointNode._Node* _Pnode, std.PointNodeList* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        return iterator;
    }
    internal static unsafe TUIO.TuioPoint* GetPointAtIteratorBase(std.IteratorBase* iterator)
    {
        return (TUIO.TuioPoint*)(*(int*)iterator + 8);
    }
    internal static unsafe std.PointNode._Node* GetPointNodeFromHandle(std.PointNodeHandle* handle)
    {
        return (std.PointNode._Node*)*(int*)handle;
    }
    /// <summary>
    /// Returns the same fixed value whatever list is passed. GetPointNodeAllocatorMaxSize returns
    /// the same value, so the two limits agree.
    /// </summary>
    internal static unsafe uint GetPointListMaxSize(std.PointList* list)
    {
        return 178956970;
    }
    internal static unsafe TUIO.TuioPoint* GetPointNodeValue(std.PointNode._Node* _Pnode)
    {
        return (TUIO.TuioPoint*)((int)_Pnode + 8);
    }
    /// <summary>
    /// The listener, object, source and cursor lists and their allocators all report this one fixed
    /// value.
    /// </summary>
    internal static unsafe uint GetListenerListMaxSize(std.ListenerList* list)
    {
        return 1073741823;
    }
    internal static unsafe uint GetObjectListMaxSize(std.ObjectList* list)
    {
        return 1073741823;
    }
    internal static unsafe uint GetSourceListMaxSize(std.SourceList* list)
    {
        return 1073741823;
    }
    /// <summary>
    /// The int value sits at node offset 8, like every other node value in this file.
    /// </summary>
    internal static unsafe int* GetIntNodeValue(std.IntNode._Node* _Pnode)
    {
        return (int*)((int)_Pnode + 8);
    }
    internal static unsafe uint GetCursorListMaxSize(std.CursorList* list)
    {
        return 1073741823;
    }
    /// <summary>
    /// Stores the node pointer; the storage argument is not read.
    /// </summary>
    internal static unsafe std.ObjectNodeHandle* InitObjectNodeHandle(std.ObjectNodeHandle* handle, std.ObjectNode._Node* _Pnode, std.ObjectNodeStorage* _Plist)
    {
        *(int*)handle = (int)_Pnode;
        return handle;
    }
    internal static unsafe std.ObjectNodeCursor* InitObjectNodeCursor(std.ObjectNodeCursor* cursor, std.IntNode._Node* _Pnode, std.ObjectNodeList* _Plist)
    {
        *(int*)cursor = (int)_Pnode;
        return cursor;
    }
    internal static unsafe std.ListenerNodeCursor* InitListenerNodeCursor(std.ListenerNodeCursor* cursor, std.ListenerNode._Node* _Pnode, std.ListenerNodeList* _Plist)
    {
        *(int*)cursor = (int)_Pnode;
        return cursor;
    }
    internal static unsafe std.CursorNodeHandle* InitCursorNodeHandle(std.CursorNodeHandle* handle, std.CursorNode._Node* _Pnode, std.CursorNodeStorage* _Plist)
    {
        *(int*)handle = (int)_Pnode;
        return handle;
    }
    internal static unsafe std.PointNodeHandle* InitPointNodeHandle(std.PointNodeHandle* handle, std.PointNode._Node* _Pnode, std.PointNodeList* _Plist)
    {
        *(int*)handle = (int)_Pnode;
        return handle;
    }
    internal static unsafe uint GetPointNodeAllocatorMaxSize(std.PointNodeAllocatorTag* allocator)
    {
        return 178956970;
    }
    internal static unsafe uint GetListenerAllocatorMaxSize(std.ListenerAllocator* allocator)
    {
        return 1073741823;
    }
    internal static unsafe uint GetObjectAllocatorMaxSize(std.ObjectAllocator* allocator)
    {
        return 1073741823;
    }
    internal static unsafe uint GetIntAllocatorMaxSize(std.IntAllocator* allocator)
    {
        return 1073741823;
    }
    internal static unsafe uint GetCursorAllocatorMaxSize(std.CursorAllocator* allocator)
    {
        return 1073741823;
    }
    /// <summary>
    /// Forwards to InsertPointsWithTag, adding a newly made forward_iterator_tag as the final
    /// argument.
    /// </summary>
    internal static unsafe void InsertPoints(std.PointList* list, std.IteratorBase _Where, std.IteratorBase _First, std.IteratorBase _Last)
    {
        InsertPointsWithTag(list, _Where, _First, _Last, new std.forward_iterator_tag());
    }
    internal static unsafe void DestroyListenerNode(std.ListenerNodeAllocator* _Alval, std.ListenerNode._Node* _Pdest)
    {
    }
}
