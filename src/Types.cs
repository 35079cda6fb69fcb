// Native types: sized empty structs at the layouts that the helpers use (byte offsets).
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// The @ lets the keyword string serve as a type name. The struct has no fields, so it is 28
    /// opaque bytes: sizeof(std.@string) is 28, and any part of it has to be reached by offset from
    /// a byte pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct @string { }
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct wstring { }
    /// <summary>
    /// Each struct in this run of 16-byte types makes a typed pointer step 16 bytes per increment,
    /// and stackalloc or arrays of it reserve 16 bytes per element. Changing a Size changes every
    /// stride computed from it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CursorVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct StringVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CursorVectorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct StringVectorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct IntVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct BlockBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct PairVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct PointerVector { }
    /// <summary>
    /// None of these 12-byte types, nor any other struct in this file, has fields for a constructor
    /// to set. default(T) is therefore exactly Size zero bytes, here 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct EmptyPointerBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct EmptyTripleBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct EmptyBlockBuffer { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct EmptyRecordBuffer { }
    /// <summary>
    /// Each of these is 4 bytes, the size of an int, and copying one by value copies exactly those
    /// 4 bytes. sizeof and Marshal.SizeOf both report the declared Size, so interop copies move the
    /// same amount.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CursorVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StringVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CursorVectorConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StringVectorConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IntVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IntVectorCursor { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PairVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TimerIterator12 { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct RecordIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PointerVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ObjectIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CursorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ListenerIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ListenerIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ObjectIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ObjectListPosition { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CursorListPosition { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IntNodeIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ObjectNodeCursor { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ListenerNodeCursor { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ObjectNodeHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CursorNodeHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PointNodeHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PointIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IteratorBase { }
    /// <summary>
    /// This run of 8-byte list, storage and pair types follows the same rule. Only the byte count
    /// is declared, so code reading a list or pair works through offsets inside these 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ListenerList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ObjectList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CursorList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SourceList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ListenerNodeList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ObjectNodeList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ObjectNodeStorage { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CursorNodeStorage { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointNodeList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IntVectorElement { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ListenerSocketRef { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RecordCursorPair { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RecordCursorPairB { }
    /// <summary>
    /// RecordNode is the only 24-byte type in std, so don't fold it into a neighbouring size group
    /// when editing.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct RecordNode { }
    /// <summary>
    /// exception and runtime_error are both 12 bytes, and system_error below is 8 bytes larger at
    /// 20. Equal sizes don't make the types interchangeable without a cast.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct runtime_error { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct system_error { }
    /// <summary>
    /// locale holds 4 opaque bytes, like the iterator types above.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct locale { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Exception_ptr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UInt64Value { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base12 { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Iterator_base12 { }
    /// <summary>
    /// An empty C# struct already takes 1 byte, so Size = 1 states that size rather than changing
    /// it. A value still takes one byte in an array or when copied.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Bool_struct { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CharValue { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CharAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct StringBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct WideCharAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct WideStringBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct BasicCursorAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct StringAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct Handle { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct Cell { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct Token { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct Marker { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct AllocatorReference { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SpareAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CursorAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CursorNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct IntAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct IntNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ListenerAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ListenerNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ObjectAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ObjectNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct PointNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct PointNodeAllocatorTag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Container_base0 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Iterator_base0 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Nonscalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct forward_iterator_tag { }
    /// <summary>
    /// The nested _Node is a type, not a field, so it adds nothing to the 1-byte outer struct. Code
    /// that needs the 12-byte node must name ListenerNode._Node itself. The same holds for the four
    /// lines below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ListenerNode { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _Node { } }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ObjectNode { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _Node { } }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct IntNode { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _Node { } }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CursorNode { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _Node { } }
    /// <summary>
    /// PointNode._Node is 32 bytes, where the other nested node types are 12, so offsets taken from
    /// those nodes don't carry over to this one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct PointNode { [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct _Node { } }
    /// <summary>
    /// ios_base is 40 bytes on its own. The 20-byte failure is nested in it, but as a type it isn't
    /// counted in those 40.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct ios_base { [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct failure { } }
}

namespace osc
{
    /// <summary>
    /// The osc types follow the same rule: only their sizes are declared, and their contents are
    /// read by byte offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReceivedPacket { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ReceivedMessage { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ReceivedBundle { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ReceivedBundleElement { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ReceivedBundleElementIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReceivedMessageArgument { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReceivedMessageArgumentIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ReceivedMessageArgumentStream { }
    /// <summary>
    /// This is a struct named Exception in osc, distinct from System.Exception. In a file that
    /// imports both namespaces, the bare name is ambiguous and has to be qualified.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct Exception { }
    /// <summary>
    /// OutboundPacketStream is 28 bytes. Any offset a helper reads inside it has to stay below 28,
    /// or it lands in whatever memory follows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct OutboundPacketStream { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct BundleInitiator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct RgbaColor { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MidiMessage { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct Symbol { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TimeTag { }
}

namespace TUIO
{
    /// <summary>
    /// The TUIO types range from 4 to 148 bytes. TuioObject (80) and TuioCursor (68) are 16 and 4
    /// bytes larger than TuioContainer (64).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TuioTime { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct TuioPoint { }
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct TuioContainer { }
    [StructLayout(LayoutKind.Sequential, Size = 80)] internal struct TuioObject { }
    [StructLayout(LayoutKind.Sequential, Size = 68)] internal struct TuioCursor { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TuioListener { }
    /// <summary>
    /// TuioClient, at 148 bytes, is the largest type in TUIO. An offset at or past 148 falls
    /// outside the struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 148)] internal struct TuioClient { }
}

namespace c
{
    /// <summary>
    /// These are fixed-size byte blocks of 64, 1024, 4096 and 4128 bytes. A local of one reserves
    /// the whole block, and default(c.CharBuffer1024) is 1024 zero bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)] internal struct CharBuffer64 { }
    [StructLayout(LayoutKind.Sequential, Size = 1024)] internal struct CharBuffer1024 { }
    [StructLayout(LayoutKind.Sequential, Size = 4096)] internal struct CharBuffer4096 { }
    /// <summary>
    /// CharBuffer4128 is 32 bytes longer than CharBuffer4096, so a length check written for one of
    /// them doesn't fit the other.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4128)] internal struct CharBuffer4128 { }
}

/// <summary>
/// These types have no namespace and are named without a prefix. BasicCursor has the same 64 bytes
/// as TUIO.TuioContainer but is a distinct type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct BasicCursor { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct AttachedTimerListener { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IpEndpointName { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct UdpListeningReceiveSocket { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SocketReceiveMultiplexer { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PacketListener { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UdpSocket { }
/// <summary>
/// ServerSocket, at 1104 bytes, is the largest type outside the c buffers. Declaring a local of it
/// reserves all 1104 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1104)] internal struct ServerSocket { }
/// <summary>
/// AppContainer is 84 opaque bytes, read by offset like the rest.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 84)] internal struct AppContainer { }
