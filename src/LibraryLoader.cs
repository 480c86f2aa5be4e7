using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Holds native entry points resolved from a library loaded at run time.
/// </summary>
public sealed class LibraryLoader
{
    private UIntFunction _uintFunction;
    private ULongFunction _ulongFunction;
    private UIntAction _uintAction;
    private ULongAction _ulongAction;
    private IntPtr _libraryHandle;
    private byte[] _buffer;
    private string _database;

    #region Deklarace externích funcí pro práci s DLL knihovnou a INI souborem
    // Deklarace Win32 API funkcí pro práci s INI soubory
    [DllImport("kernel32", CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
    // Deklarace Win32 API funkcí pro práci s DLL knihovnami
    [DllImport("Kernel32.dll", EntryPoint = "LoadLibrary")]
    private static extern IntPtr LoadLibrary(string fileName);
    [DllImport("Kernel32.dll", EntryPoint = "GetProcAddress")]
    private static extern IntPtr GetProcAddress(IntPtr module, string procName);
    [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
    private static extern bool FreeLibrary(IntPtr module);
    #endregion

    /// <summary>
    /// Loads the library that the INI file names, resolves the call and release pair for the
    /// process's pointer size, and opens the database that the INI names. Paths in the INI are
    /// taken from the INI's own folder.
    /// </summary>
    public bool Load(string iniPath)
    {
        string folder = Path.GetDirectoryName(Path.GetFullPath(iniPath));
        _libraryHandle = LoadLibrary(Path.Combine(folder, ReadIni(iniPath, "Library")));
        if (_libraryHandle == IntPtr.Zero)
        {
            return false;
        }
        if (IntPtr.Size == 4)
        {
            _uintFunction = (UIntFunction)GetEntryPoint("EngineCall", typeof(UIntFunction));
            _uintAction = (UIntAction)GetEntryPoint("EngineRelease", typeof(UIntAction));
        }
        else
        {
            _ulongFunction = (ULongFunction)GetEntryPoint("EngineCall64", typeof(ULongFunction));
            _ulongAction = (ULongAction)GetEntryPoint("EngineRelease64", typeof(ULongAction));
        }
        _database = Path.Combine(folder, ReadIni(iniPath, "Database"));
        BinaryRecordWriter open = new BinaryRecordWriter(this, null, null, "Open", false);
        open.Write(_database);
        open.Send();
        return true;
    }

    /// <summary>
    /// Hands a framed call to the engine and gives back a copy of its framed answer, which the
    /// engine then releases.
    /// </summary>
    public byte[] Call(byte[] request)
    {
        IntPtr memory = Marshal.AllocHGlobal(request.Length);
        try
        {
            Marshal.Copy(request, 0, memory, request.Length);
            IntPtr answer = IntPtr.Size == 4 ? new IntPtr((int)_uintFunction((uint)memory.ToInt32())) : new IntPtr((long)_ulongFunction((ulong)memory.ToInt64()));
            _buffer = new byte[Marshal.ReadInt32(answer)];
            Marshal.Copy(answer, _buffer, 0, _buffer.Length);
            if (IntPtr.Size == 4)
            {
                _uintAction((uint)answer.ToInt32());
            }
            else
            {
                _ulongAction((ulong)answer.ToInt64());
            }
            return _buffer;
        }
        finally
        {
            Marshal.FreeHGlobal(memory);
        }
    }

    /// <summary>
    /// The database that Load opened.
    /// </summary>
    public string GetDatabase()
    {
        return _database;
    }

    public void Free()
    {
        if (_libraryHandle != IntPtr.Zero)
        {
            FreeLibrary(_libraryHandle);
            _libraryHandle = IntPtr.Zero;
        }
    }

    private Delegate GetEntryPoint(string name, Type type)
    {
        return Marshal.GetDelegateForFunctionPointer(GetProcAddress(_libraryHandle, name), type);
    }

    private static string ReadIni(string iniPath, string key)
    {
        StringBuilder value = new StringBuilder(1024);
        GetPrivateProfileString("Engine", key, string.Empty, value, value.Capacity, iniPath);
        return value.ToString();
    }

    /// <summary>
    /// StdCall delegates must match the native export's signature, or calls corrupt the stack.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate uint UIntFunction(uint EnginePointer);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate ulong ULongFunction(ulong EnginePointer);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate void UIntAction(uint EnginePointer);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate void ULongAction(ulong EnginePointer);
}
