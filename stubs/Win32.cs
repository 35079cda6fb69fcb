// Stand-in for the Win32 handle, mutex and thread calls, for Mono on Linux.
using System;
using System.Collections.Generic;
using System.Threading;

internal unsafe delegate uint ThreadProc(void* parameter);

partial class Module1
{
    /// <summary>
    /// A handle to a new unnamed System.Threading.Mutex, owned by the calling thread when
    /// initialOwner. The name is ignored. Like a Win32 mutex it is recursive and only the owning
    /// thread may release it.
    /// </summary>
    internal static unsafe int CreateMutex(void* attributes, bool initialOwner, sbyte* name)
    {
        return Win32Handles.Add(new Mutex(initialOwner));
    }

    /// <summary>
    /// Starts a background thread running start(parameter) at once and returns its handle.
    /// stackSize and flags are ignored (no CREATE_SUSPENDED); the thread gets the default stack.
    /// </summary>
    internal static unsafe int CreateThread(void* attributes, uint stackSize, ThreadProc start, void* parameter, uint flags, uint* threadId)
    {
        IntPtr argument = (IntPtr)parameter;
        Thread thread = new Thread(() => start((void*)argument)) { IsBackground = true };
        int handle = Win32Handles.Add(thread);
        if (threadId != null) *threadId = (uint)thread.ManagedThreadId;
        thread.Start();
        return handle;
    }

    /// <summary>
    /// Waits for a mutex (acquiring it) or for a thread to end. milliseconds uint.MaxValue is
    /// INFINITE. Returns WAIT_OBJECT_0 (0), WAIT_ABANDONED (0x80), WAIT_TIMEOUT (0x102), or
    /// WAIT_FAILED (0xFFFFFFFF) for an unknown handle.
    /// </summary>
    internal static uint WaitForSingleObject(int handle, uint milliseconds)
    {
        int timeout = milliseconds == uint.MaxValue ? Timeout.Infinite : (int)Math.Min(milliseconds, int.MaxValue);
        object target = Win32Handles.Get(handle);
        try
        {
            if (target is Mutex mutex) return mutex.WaitOne(timeout) ? 0u : 0x102u;
            if (target is Thread thread) return thread.Join(timeout) ? 0u : 0x102u;
        }
        catch (AbandonedMutexException) { return 0x80; }
        catch (ObjectDisposedException) { }
        return 0xFFFFFFFF;
    }

    internal static int ReleaseMutex(int handle)
    {
        try
        {
            if (!(Win32Handles.Get(handle) is Mutex mutex)) return 0;
            mutex.ReleaseMutex();
            return 1;
        }
        catch (ApplicationException) { return 0; }
        catch (ObjectDisposedException) { return 0; }
    }

    /// <summary>
    /// Drops the handle (disposing a mutex; a thread keeps running). 1, or 0 for an unknown handle.
    /// </summary>
    internal static int CloseHandle(int handle)
    {
        object target = Win32Handles.Remove(handle);
        (target as IDisposable)?.Dispose();
        return target == null ? 0 : 1;
    }

    static class Win32Handles
    {
        static readonly Dictionary<int, object> table = new Dictionary<int, object>();
        static int next = 4;

        internal static int Add(object target)
        {
            lock (table)
            {
                int handle = next;
                next += 4;
                table.Add(handle, target);
                return handle;
            }
        }

        internal static object Get(int handle)
        {
            lock (table) return table.TryGetValue(handle, out object target) ? target : null;
        }

        internal static object Remove(int handle)
        {
            lock (table)
            {
                if (!table.TryGetValue(handle, out object target)) return null;
                table.Remove(handle);
                return target;
            }
        }
    }
}
