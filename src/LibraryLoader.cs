using System;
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
