// Native functions the original mixed-mode assembly linked statically. The Windows and C runtime
// ones are platform invokes; those that no run of the adapter reaches are declared extern with
// no body.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    // kernel32.dll
    [DllImport("kernel32.dll")] internal static extern uint GetLastError();
    [DllImport("kernel32.dll")] internal static extern void SetLastError(uint dwErrCode);
    /// <summary>
    /// The critical section is passed by pointer, so the struct must stay at one fixed address, in
    /// unmanaged or pinned memory, from InitializeCriticalSectionAndSpinCount through
    /// DeleteCriticalSection. Each EnterCriticalSection needs a matching LeaveCriticalSection on
    /// the same thread.
    /// </summary>
    [DllImport("kernel32.dll")] internal static extern int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* lpCriticalSection, uint dwSpinCount);
    [DllImport("kernel32.dll")] internal static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);
    [DllImport("kernel32.dll")] internal static extern void EnterCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);
    [DllImport("kernel32.dll")] internal static extern void LeaveCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);
    [DllImport("kernel32.dll")] internal static extern int lstrlenW(char* lpString);
    [DllImport("kernel32.dll")] internal static extern int lstrcmpiW(char* lpString1, char* lpString2);
    /// <summary>
    /// Name and type are nuint so that each one can carry either an integer resource id or a
    /// pointer to a wide string.
    /// </summary>
    [DllImport("kernel32.dll")] internal static extern HRSRC__* FindResourceW(HINSTANCE__* hModule, nuint lpName, nuint lpType);
    /// <summary>
    /// The argument order here is type before name, the reverse of FindResourceW above. Swapping
    /// them finds the wrong resource or none.
    /// </summary>
    [DllImport("kernel32.dll")] internal static extern HRSRC__* FindResourceExW(HINSTANCE__* hModule, nuint lpType, nuint lpName, ushort wLanguage);
    [DllImport("kernel32.dll")] internal static extern void RaiseException(uint dwExceptionCode, uint dwExceptionFlags, uint nNumberOfArguments, nint lpArguments);
    // user32.dll
    [DllImport("user32.dll")] internal static extern int MessageBoxW(HWND__* hWnd, char* lpText, char* lpCaption, uint uType);
    [DllImport("user32.dll")] internal static extern char* CharNextW(char* lpsz);
    // ole32.dll
    [DllImport("ole32.dll")] internal static extern void* CoTaskMemAlloc(nuint cb);
    /// <summary>
    /// Blocks from these two belong to the COM task allocator. They must not go to free or to
    /// delete below, which release memory from other allocators.
    /// </summary>
    [DllImport("ole32.dll")] internal static extern void* CoTaskMemRealloc(void* pv, nuint cb);
    // oleaut32.dll
    [DllImport("oleaut32.dll")] internal static extern void SysFreeString(char* bstrString);
    /// <summary>
    /// The result is the length in bytes, not in characters. A BSTR of three wide characters
    /// reports 6.
    /// </summary>
    [DllImport("oleaut32.dll")] internal static extern uint SysStringByteLen(nint bstr);
    [DllImport("oleaut32.dll")] internal static extern char* SysAllocStringByteLen(long psz, uint len);
    [DllImport("oleaut32.dll")] internal static extern void VariantInit(tagVARIANT* pvarg);
    /// <summary>
    /// VariantCopy clears the destination before copying into it, so the destination must already
    /// hold a valid VARIANT, for example one set up by VariantInit.
    /// </summary>
    [DllImport("oleaut32.dll")] internal static extern int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc);
    [DllImport("oleaut32.dll")] internal static extern int SafeArrayDestroy(long psa);
    // advapi32.dll
    [DllImport("advapi32.dll")] internal static extern int RegDeleteValueW(long hKey, char* lpValueName);
    /// <summary>
    /// cbData counts bytes, not characters. A wide string value must include its terminating null,
    /// so "ab" takes 6 bytes.
    /// </summary>
    [DllImport("advapi32.dll")] internal static extern int RegSetValueExW(long hKey, char* lpValueName, uint Reserved, uint dwType, byte* lpData, uint cbData);
    // C runtime
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern void* malloc(ulong size);
    /// <summary>
    /// The C runtime entries use the cdecl convention, where the caller pops the arguments. Blocks
    /// from malloc must be returned through free and never through delete, which calls
    /// Marshal.FreeHGlobal.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern void free(void* memblock);
    /// <summary>
    /// memmove copies correctly when source and destination overlap. The _s copies below take the
    /// destination capacity first and return nonzero without copying when count exceeds it.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern void* memmove(void* dest, void* src, ulong count);
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern int memcpy_s(void* dest, ulong destSize, void* src, ulong count);
    /// <summary>
    /// Both sizes here count wide characters, not bytes.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern int wmemcpy_s(char* dest, ulong destSize, char* src, ulong count);
    /// <summary>
    /// numberOfElements must leave room for the terminating null. A 4-character buffer holds at
    /// most 3 copied characters plus the null.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern int wcsncpy_s(char* strDest, ulong numberOfElements, char* strSource, ulong count);

    /// <summary>
    /// A negative HRESULT becomes a COMException carrying that code and no message. Because it
    /// always throws, create_host_object does not continue after a failed creation.
    /// </summary>
    internal static void _com_issue_error(int hr)
    {
        throw new COMException(null, hr);
    }

    /// <summary>
    /// Only blocks from Marshal.AllocHGlobal may come here, such as the struct that create_impl
    /// allocates. A null pointer does nothing.
    /// </summary>
    internal static void delete(void* p)
    {
        // The project allocates its native structs with Marshal.AllocHGlobal.
        if (p != null)
            Marshal.FreeHGlobal((IntPtr)p);
    }

    /// <summary>
    /// Each handle slot is read as a raw pointer to test for emptiness. create_impl allocates
    /// m_manager before m_environment, so m_environment is freed first here.
    /// </summary>
    internal static void delete_portfolio_impl(PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl* p)
    {
        // Members go in reverse order of declaration. FreePortfolioManagerHandle and
        // FreeEnvironmentHandle cannot free an empty slot, so a handle that was never allocated is
        // skipped.
        if (*(void**)&p->m_environment != null)
            FreeEnvironmentHandle(&p->m_environment);
        if (*(void**)&p->m_manager != null)
            FreePortfolioManagerHandle(&p->m_manager);
    }

    /// <summary>
    /// Same pattern as delete_portfolio_impl, for the single strategy handle.
    /// </summary>
    internal static void delete_portfolio_strategy_impl(PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* p)
    {
        if (*(void**)&p->m_strategy != null)
            FreeStrategyHandle(&p->m_strategy);
    }

    internal static extern void __ExceptionPtrCopy(std._Exception_ptr* dest, std._Exception_ptr* src);
    internal static extern int _atexit_m(delegate*<void> func);
    internal static extern void ModuleCleanup();

    internal static extern int CoCreateInstance(IOptimizationResultsHelperPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext);
    /// <summary>
    /// These overloads ignore the class id, the outer object and the context flags. The holder's
    /// pointer type picks the overload at compile time, the interface name picks the object, and
    /// the HRESULT from ComServers.CreateInstance is returned unchanged.
    /// </summary>
    internal static int CoCreateInstance(IFormatStrategyDlgPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext) => HostStubs.ComServers.CreateInstance(p, "IFormatStrategyDlg");
    internal static int CoCreateInstance(IAddSignalsDialogPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext) => HostStubs.ComServers.CreateInstance(p, "IAddSignalsDialog");
    internal static int CoCreateInstance(IFormatSignalDialogPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext) => HostStubs.ComServers.CreateInstance(p, "IFormatSignalDialog");
    internal static int CoCreateInstance(ISelectedSymbolListPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext) => HostStubs.ComServers.CreateInstance(p, "ISelectedSymbolList");
    internal static extern int CoCreateInstance(IMCContainerSharedPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext);
    internal static int CoCreateInstance(ItsServerPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext) => HostStubs.ComServers.CreateInstance(p, "ItsServer");
    internal static int CoCreateInstance(IPortfolioManagerPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext) => HostStubs.ComServers.CreateInstance(p, "IPortfolioManager");
    internal static extern int CoCreateInstance(ITradingServerPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext);
    internal static extern int CoCreateInstance(IUnknownPtr* p, _GUID* clsid, IUnknown* pOuter, uint dwClsContext);
    /// <summary>
    /// The holder receives the same object pointer as src, with no interface lookup.
    /// get_RawOptimizeManager relies on this when it casts the optimizer executer; 0 reports
    /// success.
    /// </summary>
    internal static int _QueryInterface(IOptimizeManagerPtr* p, IUnknown* src) { *(IUnknown**)p = src; return 0; } // the host's optimizer is its own optimize manager
    internal static extern int _QueryInterface(IMCPersistPtr* p, IUnknown* src);
    internal static extern int _QueryInterface(IUnknownPtr* p, PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* src);
    internal static extern int _QueryInterface(IUnknownPtr* p, ATL.wm* src);
    internal static extern int _QueryInterface(IUnknownPtr* p, ATL.zg* src);
    internal static extern int _QueryInterface(IUnknownPtr* p, ATL.zj* src);

    internal static extern void AttachBstr(_bstr_t* self, long bstr);
    internal static extern int CompareBstr(_bstr_t* self, _bstr_t* other);
    internal static extern std.le* StringAssign(std.le* self, std.le* right);
    internal static extern std.le* StringAssign(std.le* self, std.le* right, ulong pos, ulong count);

    internal static extern long FindNode(std.kf* map, int* key);
    internal static extern void* BuyNode(std.kg* map, std.re* val);
    internal static extern void* BuyNode(std.kg* map, std.kk* val);
    internal static extern std.kh* InsertAt(std.kf* map, std.kh* result, std.kd where, void* node);
    internal static extern std.kl* IteratorBaseCtor(std.kl* it);
    internal static extern long FindNode(std.su* map, uint* key);
    internal static extern std.tg._Node* BuyNode(std.tf* map, std.sx* val);
    internal static extern std.sv* InsertAt(std.su* map, std.sv* result, std.sa where, std.tg._Node* node);
    internal static extern std.sw* IteratorBaseCtor(std.sw* it);
    internal static extern std.sw* IteratorBaseInit(std.sw* it);

    internal static extern void ifl(ITS_PortfolioSymbols.PDM_SymbolInfo* info);
    internal static extern void AssignSymbolInfo(portfolio.data_manager.SPDM_SymbolInfo* self, ITS_PortfolioSymbols.PDM_SymbolInfo* right);
    internal static extern void AssignSymbolInfo(portfolio.data_manager.SPDM_SymbolInfoLite* self, ITS_PortfolioSymbols.PDM_SymbolInfoLite* right);

    internal static extern void LoadDataRangeGroup(PortfolioManagerAdapter.portfolio.old_serialize.CDataRangeGroup* obj, mcstg_helpers.CMCStgLoadArhive* arch);
    internal static extern void LoadDataSeriesPropertiesGroup(PortfolioManagerAdapter.portfolio.old_serialize.CDataSeriesPropertiesGroup* obj, mcstg_helpers.CMCStgLoadArhive* arch);
    internal static extern mcstg_helpers.serialization.SaveArchiveBase* SaveArchiveBaseCtor(mcstg_helpers.serialization.SaveArchiveBase* self, IMCStoragePtr* storage, IMCContextPtr* context);
    internal static extern void SaveArchiveBaseDtor(mcstg_helpers.serialization.SaveArchiveBase* self);
    internal static extern mcstg_helpers.serialization.LoadArchiveBase* LoadArchiveBaseCtor(mcstg_helpers.serialization.LoadArchiveBase* self, IMCStoragePtr* storage, IMCContextPtr* context);
    internal static extern void LoadArchiveBaseDtor(mcstg_helpers.serialization.LoadArchiveBase* self);
    internal static extern int LoadVariantProperty(mcstg_helpers.CMCStgLoadArhive* self, tagVARIANT* data, ushort vt, _bstr_t* propName);
    internal static extern int LoadProperty(mcstg_helpers.CMCStgLoadArhive* self, _bstr_t* data, _bstr_t* propName);

    internal static extern void SinkDtor(sink_helper.details.wo* self);
    internal static extern void SinkDtor(sink_helper.details.zi* self);
    internal static extern void SinkDtor(sink_helper.details.zl* self);

    internal static extern void AtlThrow(int hr);
    internal static extern int UnlockSafeArray(ATL.aao* self);
    internal static extern HINSTANCE__* AtlFindStringResourceInstance(uint nID, ushort wLanguage);
    internal static extern ATL.ATLSTRINGRESOURCEIMAGE* AtlGetStringResourceImage(HINSTANCE__* hInstance, HRSRC__* hResource, uint id);
    internal static extern int LoadStringFromInstance(ATL.uo* self, HINSTANCE__* hInstance, uint nID);
    internal static extern ATL.CAtlModule* AtlModuleCtor(ATL.CAtlModule* self);
    internal static extern void AtlModuleTerm(ATL.CAtlModule* self);
    internal static extern int AddChars(ATL.CRegParser.CParseBuffer* self, char* pch, int nChars);
    internal static extern int UpdateRegistryFromResourceS(ATL.CAtlModule* self, char* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries);
    internal static extern int UpdateRegistryFromResourceS(ATL.CAtlModule* self, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries);
    internal static extern int ComModuleInit(ATL.CComModule* self, ATL._ATL_OBJMAP_ENTRY30* pObjMap, HINSTANCE__* hInstance, _GUID* pLibID);
    internal static extern void ComModuleTerm(ATL.CComModule* self);
    internal static extern void CrtFree(long p);

    internal static extern void ExceptionDtor(std.exception* self);
    internal static extern void LocaleIncref(long locimp);
    internal static extern char* FindWideSubstring(char* str, char* subStr);
    internal static extern uint kar();

    internal static uint dcg;
    internal static bool fnv;
    internal static bool s_enabled;
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
}
