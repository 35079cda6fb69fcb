/*
 * Tests native string and vector routines by allocating structures with Module1.@new and
 * initialising them in place, then reading the results back through raw pointers. NewString is the
 * shared setup: it builds a native string from a managed one, and the other tests rely on it. The
 * cursor test treats a string built this way as a cursor. It writes a value into the bytes at
 * offset 28 to tell the pushed copies apart.
 */
using Xunit;

public unsafe class StdTests
{
    private static std.@string* NewString(string text)
    {
        // The memory is allocated raw and then initialised in place, so the init call must run
        // before the string is used.
        std.@string* str = Module1.InitEmptyString((std.@string*)Module1.@new((uint)sizeof(std.@string)));
        sbyte* native = Module1.NewText(text);
        Module1.AssignFromCString(str, native);
        // The temporary C string is freed right after assignment, so the native string must
        // already hold its own copy of the text.
        Module1.@delete(native);
        return str;
    }

    [Fact]
    public void StringPastFifteenCharactersMovesToTheHeap()
    {
        std.@string* str = NewString("fifteen chars..");
        // With 15 characters the data pointer equals the string's own address, so the text is
        // stored inside the object.
        Assert.Equal((int)str, (int)Module1.GetStringData(str));
        Module1.AssignFromCString(str, Module1.NewText("sixteen chars..."));
        Assert.NotEqual((int)str, (int)Module1.GetStringData(str));
        Assert.Equal("sixteen chars...", new string(Module1.GetStringData(str)));
        // After growing, the int at byte 20 must be at least 16, the new length.
        Assert.True(*(int*)((byte*)str + 20) >= 16);
        // The source points into the string's own buffer: "sixteen " is 8 characters, so offset 8
        // starts "chars", and 5 characters give exactly that word.
        Module1.AssignStringChars(str, Module1.GetStringData(str) + 8, 5u);
        Assert.Equal("chars", new string(Module1.GetStringData(str)));
        // The string now holds 5 characters, and asking for a start of 6 must make the call throw
        // NativeException.
        Assert.Throws<Module1.NativeException>(() => Module1.AssignStringChars(str, str, 6u, 1u));
    }

    [Fact]
    public void CursorVectorGrowsAndKeepsItsElements()
    {
        std.CursorVector* vector = Module1.InitCursorVector((std.CursorVector*)Module1.@new((uint)sizeof(std.CursorVector)));
        BasicCursor* cursor = (BasicCursor*)NewString("a name past fifteen characters");
        // The same cursor is pushed four times with a different int at byte 28 each time, so the
        // vector must store copies for the values to differ later.
        for (int i = 0; i < 4; i++)
        {
            *(int*)((byte*)cursor + 28) = i;
            Module1.PushBackCursor(vector, cursor);
        }
        Assert.Equal(4u, Module1.GetCursorCapacity(vector));
        // The source element lives inside the vector's own buffer, and this push grows the
        // capacity from 4 to 6, so the element must still be read correctly.
        Module1.PushBackCursor(vector, Module1.GetCursorAt(vector, 1));
        Assert.Equal(6u, Module1.GetCursorCapacity(vector));
        for (uint i = 0; i < 5; i++)
        {
            BasicCursor* element = Module1.GetCursorAt(vector, i);
            // Indices 0 to 3 hold the loop values 0 to 3, and index 4 is the copy of element 1, so
            // it holds 1.
            Assert.Equal(i == 4 ? 1 : (int)i, *(int*)((byte*)element + 28));
            Assert.Equal("a name past fifteen characters", new string(Module1.GetStringData((std.@string*)element)));
        }
        Module1.FreeCursorVector(vector);
    }

    [Fact]
    public void StringVectorGrowsAndKeepsItsElements()
    {
        std.StringVector* list = Module1.InitStringList((std.StringVector*)Module1.@new((uint)sizeof(std.StringVector)));
        Module1.PushBackString(list, NewString("first string on the heap"));
        Module1.PushBackString(list, NewString("second"));
        // Element 0 holds a heap string longer than 15 characters, and the vector pushes its own
        // element, so the copy must keep that text.
        Module1.PushBackString(list, Module1.GetStringAt(list, 0));
        Assert.Equal(3u, Module1.GetStringListCount(list));
        Assert.Equal("first string on the heap", new string(Module1.GetStringData(Module1.GetStringAt(list, 0))));
        Assert.Equal("second", new string(Module1.GetStringData(Module1.GetStringAt(list, 1))));
        Assert.Equal("first string on the heap", new string(Module1.GetStringData(Module1.GetStringAt(list, 2))));
        Module1.FreeStringList(list);
    }
}
