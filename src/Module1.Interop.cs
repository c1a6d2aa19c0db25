using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Compares a smart-pointer slot with an integer operand, where only 0 is a valid comparison.
    /// Any nonzero _Right is passed to _com_issue_error before the slot is read. The result is true
    /// when the slot's first word is non-null, so IsSymbolsGridSet(p, 0) on a slot cleared by
    /// SetNull returns false.
    /// </summary>
    internal static bool IsSymbolsGridSet(ISymbolsGridPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    /// <summary>
    /// Same operand rule and non-null test as IsSymbolsGridSet, applied to an optimizer slot.
    /// </summary>
    internal static bool IsOptimizerSet(IOptimizerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    /// <summary>
    /// Same operand rule and non-null test as IsSymbolsGridSet, applied to a memory storage slot.
    /// </summary>
    internal static bool IsMemoryStgSet(IMemoryStgPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    /// <summary>
    /// Reads the range group from the load archive by forwarding to LoadDataRangeGroup.
    /// SerializeDataRangeGroup below takes the same path with the same arguments.
    /// </summary>
    internal static void ExtractDataRangeGroup(PortfolioManagerAdapter.portfolio.old_serialize.CDataRangeGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => LoadDataRangeGroup(_obj, _arch);

    /// <summary>
    /// Forwards to LoadDataSeriesPropertiesGroup. SerializeDataSeriesPropertiesGroup follows the
    /// identical path.
    /// </summary>
    internal static void ExtractDataSeriesPropertiesGroup(PortfolioManagerAdapter.portfolio.old_serialize.CDataSeriesPropertiesGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => LoadDataSeriesPropertiesGroup(_obj, _arch);

    /// <summary>
    /// Negated form of IsSymbolsGridSet: true when the wrapped pointer is null, with the same rule
    /// that the right operand must be 0.
    /// </summary>
    internal static bool IsSymbolsGridNull(ISymbolsGridPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    /// <summary>
    /// Same operand rule as IsSymbolsGridNull; true only when the optimizer slot holds null.
    /// </summary>
    internal static bool IsOptimizerNull(IOptimizerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    /// <summary>
    /// Same operand rule as IsSymbolsGridNull; true only when the memory storage slot holds null.
    /// </summary>
    internal static bool IsMemoryStgNull(IMemoryStgPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static void SerializeDataRangeGroup(PortfolioManagerAdapter.portfolio.old_serialize.CDataRangeGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => LoadDataRangeGroup(_obj, _arch);

    internal static void SerializeDataSeriesPropertiesGroup(PortfolioManagerAdapter.portfolio.old_serialize.CDataSeriesPropertiesGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => LoadDataSeriesPropertiesGroup(_obj, _arch);

    /// <summary>
    /// No data is moved: the pointer passes through unchanged, so the caller still refers to the
    /// same object afterwards.
    /// </summary>
    internal static std.sv* Move(std.sv* _Arg) => _Arg;

    /// <summary>
    /// Both arguments are ignored. Only the type of the returned default tag matters, because it
    /// selects the DestroyRange overload that takes a scalar-pointer tag.
    /// </summary>
    internal static std._Scalar_ptr_iterator_tag PointerCategory(sbyte* _Param_1, sbyte* _Param_2)
    {
        std._Scalar_ptr_iterator_tag _Result = default(std._Scalar_ptr_iterator_tag);
        return _Result;
    }

    internal static sbyte* UnwrapIterator(sbyte* _Src) => _Src;

    /// <summary>
    /// Destroying a range of sbyte elements needs no per-element work, so the body is empty.
    /// Neither end pointer nor the allocator is touched.
    /// </summary>
    internal static void DestroyRange(sbyte* _First, sbyte* _Last, std.ub* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    /// <summary>
    /// Ignores its argument and always returns a null sbyte pointer.
    /// </summary>
    internal static sbyte* GetNullPointer(sbyte* _Result) => (sbyte*)0;

    /// <summary>
    /// Reads the stored interface pointer without a null check, so a cleared slot yields null
    /// rather than an error.
    /// </summary>
    internal static ITS_PortfolioStrategy.IStrategyManager* GetStrategyManagerPtr(IStrategyManagerPtr* _Left) => *(ITS_PortfolioStrategy.IStrategyManager**)_Left;

    /// <summary>
    /// Same operand rule as IsSymbolsGridSet; true when the strategy object slot is non-null.
    /// </summary>
    internal static bool IsStrategyObjectSet(IStrategyObjectPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static bool IsPortfolioPropertiesSet(IPortfolioPropertiesPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    /// <summary>
    /// Null test for the strategy object slot, with the same rule that only 0 is an accepted right
    /// operand.
    /// </summary>
    internal static bool IsStrategyObjectNull(IStrategyObjectPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static bool IsPortfolioPropertiesNull(IPortfolioPropertiesPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    /// <summary>
    /// The slot is cleared first, so it never keeps a pointer left from an earlier use when the
    /// query does not fill it.
    /// </summary>
    internal static IMCPersistPtr* QueryInterface(IMCPersistPtr* _Left, IUnknown* _Right)
    {
        *(void**)_Left = null;
        // The status is a COM result code, where negative values signal failure and zero or
        // positive values signal success.
        int status = _QueryInterface(_Left, _Right);
        // A "no such interface" result is not raised; the pointer simply stays null, so callers
        // must check it (for example with HasMCPersist) before use.
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        // Returns the same slot it was given, now holding either the queried interface or null.
        return _Left;
    }

    /// <summary>
    /// A plain null test with no operand rule. After QueryInterface, this is how a caller tells
    /// whether the interface was found.
    /// </summary>
    internal static bool HasMCPersist(IMCPersistPtr* _Left) => *(void**)_Left != null;

    /// <summary>
    /// Checked read: a null slot is passed to _com_issue_error instead of being handed back. A
    /// non-null pointer is returned exactly as stored.
    /// </summary>
    internal static ITS_MCStg.IMCPersist* GetMCPersist(IMCPersistPtr* _Left)
    {
        ITS_MCStg.IMCPersist* ptr = *(ITS_MCStg.IMCPersist**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    /// <summary>
    /// Unlike GetMCStorage, this accessor does not check for null and may return a null storage
    /// pointer.
    /// </summary>
    internal static ITS_MCStg.IMCStorage* GetMCStoragePtr(IMCStoragePtr* _Left) => *(ITS_MCStg.IMCStorage**)_Left;

    /// <summary>
    /// Constructs the save archive in place by running the base-archive constructor on the same
    /// memory. This treats the base part as starting at the archive's address. It returns _obj so
    /// the call can be chained.
    /// </summary>
    internal static mcstg_helpers.CMCStgSaveArhive* SaveArchiveCtor(mcstg_helpers.CMCStgSaveArhive* _obj, IMCStoragePtr* _storage, IMCContextPtr* _context)
    {
        SaveArchiveBaseCtor((mcstg_helpers.serialization.SaveArchiveBase*)_obj, _storage, _context);
        return _obj;
    }

    /// <summary>
    /// Checked counterpart of GetMCStoragePtr: a null storage pointer goes to _com_issue_error.
    /// </summary>
    internal static ITS_MCStg.IMCStorage* GetMCStorage(IMCStoragePtr* _Left)
    {
        ITS_MCStg.IMCStorage* ptr = *(ITS_MCStg.IMCStorage**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    /// <summary>
    /// Unchecked read of the context slot; it may return null.
    /// </summary>
    internal static ITS_MCStg.IMCContext* GetContextPtr(IMCContextPtr* _Left) => *(ITS_MCStg.IMCContext**)_Left;

    /// <summary>
    /// Passes the variant's first 16-bit field, which is its VARTYPE tag, as the type to load. The
    /// property is therefore read back as the type the variant already carries.
    /// </summary>
    internal static int LoadProperty(mcstg_helpers.CMCStgLoadArhive* _obj, tagVARIANT* _data, _bstr_t* _PropName) => LoadVariantProperty(_obj, _data, *(ushort*)_data, _PropName);

    /// <summary>
    /// Uses memmove rather than a plain copy, so the source and destination ranges may overlap.
    /// _Count is a byte count, and the destination pointer is returned.
    /// </summary>
    internal static sbyte* Move(sbyte* _First1, sbyte* _First2, ulong _Count) => (sbyte*)memmove(_First1, _First2, _Count);

    /// <summary>
    /// For this allocator the size limit is the all-ones ulong value, 18446744073709551615.
    /// </summary>
    internal static ulong MaxSize(std.ub* _Al_present) => unchecked((ulong)(-1));

    /// <summary>
    /// -2 wraps to 18446744073709551614, one below the limit of the ub overload.
    /// </summary>
    internal static ulong MaxSize(std.tq* _Al_present) => unchecked((ulong)(-2));

    /// <summary>
    /// True for any nonzero CompareBstr result, so it does not depend on whether the comparison
    /// returns -1, 1 or some other nonzero value.
    /// </summary>
    internal static bool BstrNotEquals(_bstr_t* _Left, _bstr_t* str) => CompareBstr(_Left, str) != 0;

    /// <summary>
    /// Null test for the strategy manager slot, with the same rule that any nonzero right operand
    /// is passed to _com_issue_error.
    /// </summary>
    internal static bool IsStrategyManagerNull(IStrategyManagerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static bool IsStrategyManagerSet(IStrategyManagerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    /// <summary>
    /// Checked read with a body identical to GetPortfolioManager: a null slot is passed to
    /// _com_issue_error.
    /// </summary>
    internal static ITS_Portfolio.IPortfolioManager* DereferencePortfolioManager(IPortfolioManagerPtr* _Left)
    {
        ITS_Portfolio.IPortfolioManager* ptr = *(ITS_Portfolio.IPortfolioManager**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    /// <summary>
    /// The allocator holds no state, so constructing one from another only returns the target
    /// pointer unchanged.
    /// </summary>
    internal static std.ub* AllocatorCtor(std.ub* _Left, std.ub* _Al) => _Left;

    /// <summary>
    /// Nothing is initialised; the result pointer is returned as is.
    /// </summary>
    internal static std.uv* InitEmpty(std.uv* _Result, std.ub* _Al) => _Result;

    internal static std.ub* AllocatorCtor(std.ub* _Al) => _Al;

    /// <summary>
    /// There is nothing to release here, so the body is empty.
    /// </summary>
    internal static void DestroyEmpty(std.uv* _Ptr)
    {
    }

    /// <summary>
    /// The allocator argument and the element count are ignored. The block is released with delete
    /// alone, so it must come from the allocation that pairs with delete.
    /// </summary>
    internal static void Deallocate(std.ub* __unnamed000, sbyte* _Ptr, ulong __unnamed002)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Copies exactly one byte from _Right to _Left.
    /// </summary>
    internal static void Assign(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// In an unchecked context the sum wraps, so an overflow shows as a result smaller than an
    /// operand. For example, 0xFFFFFFFF + 2 wraps to 1, and 1 &lt; 2 returns the error code. On
    /// success the sum is written and 0 returned; on overflow *puResult is left untouched.
    /// </summary>
    internal static int UIntAdd6(uint uAugend, uint uAddend, uint* puResult)
    {
        uint result = uAugend + uAddend;
        if (result < uAddend)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = result;
        return 0;
    }

    /// <summary>
    /// Multiplies in 64 bits so the full product is exact, then rejects anything above 4294967295.
    /// For example, 65536 * 65536 = 4294967296 fails, while 65535 * 65537 = 4294967295 fits and is
    /// written.
    /// </summary>
    internal static int UIntMult6(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num > 4294967295L)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = (uint)num;
        return 0;
    }

    /// <summary>
    /// Mirrors SaveArchiveCtor: runs the load-archive base constructor on the same memory and
    /// returns _obj.
    /// </summary>
    internal static mcstg_helpers.CMCStgLoadArhive* LoadArchiveCtor(mcstg_helpers.CMCStgLoadArhive* _obj, IMCStoragePtr* _storage, IMCContextPtr* _context)
    {
        LoadArchiveBaseCtor((mcstg_helpers.serialization.LoadArchiveBase*)_obj, _storage, _context);
        return _obj;
    }

    /// <summary>
    /// Each SetNull overload writes null into the slot's first pointer-sized word and returns the
    /// slot, leaving an empty smart pointer.
    /// </summary>
    internal static CStoragesFactory* SetNull(CStoragesFactory* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// Values that are zero or negative when read as int pass through unchanged. A positive code
    /// keeps its low 16 bits and gains the 0x80070000 prefix: 5 becomes 0x80070005, and 0x10005
    /// also becomes 0x80070005 because its upper bits are dropped.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x) => (int)((int)x <= 0 ? x : ((x & 0xFFFF) | 0x80070000));

    internal static ATL.ux* SetNull(ATL.ux* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.uy* SetNull(ATL.uy* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// Exposes the slot's own address as an IUnknown** so that a callee can write a new pointer
    /// directly into the slot.
    /// </summary>
    internal static IUnknown** GetUnknownAddress(ATL.ux* _U) => (IUnknown**)_U;

    /// <summary>
    /// Only reads the stored pointer; no reference-count call is made on it.
    /// </summary>
    internal static ATL.uz* GetUnknownNoAddRef(ATL.ux* _pp) => *(ATL.uz**)_pp;

    internal static ATL.va* SetNull(ATL.va* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.vb* SetNull(ATL.vb* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// Only reads the stored pointer, reinterpreting it as the target type without a null check.
    /// </summary>
    internal static ATL.vc* GetInterfaceNoAddRef(ATL.va* _pp) => *(ATL.vc**)_pp;

    /// <summary>
    /// No setup is needed, so construction always reports success with 0.
    /// </summary>
    internal static int FinalConstruct(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* _this) => 0;

    internal static void FinalRelease(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* _this)
    {
    }

    /// <summary>
    /// 0 maps to Cell_Change and 1 maps to Position_Change. Every other value, including -1 or 2,
    /// falls through to Graph_Change rather than failing.
    /// </summary>
    internal static PMAdapterInterface.ChangeType ToChangeType(int _ch_t)
    {
        if (_ch_t == 0)
        {
            return PMAdapterInterface.ChangeType.Cell_Change;
        }
        if (_ch_t == 1)
        {
            return PMAdapterInterface.ChangeType.Position_Change;
        }
        return PMAdapterInterface.ChangeType.Graph_Change;
    }

    /// <summary>
    /// Only PriceGrids and Bars are mapped, to 275 and 274. Any other BackType value throws
    /// System.Exception, unlike ToChangeType, which falls back to a default.
    /// </summary>
    internal static int ToTSBackType(PMAdapterInterface.portfolio.SBackInterval.BackType type)
    {
        return type switch
        {
            PMAdapterInterface.portfolio.SBackInterval.BackType.PriceGrids => 275,
            PMAdapterInterface.portfolio.SBackInterval.BackType.Bars => 274,
            _ => throw new System.Exception("ToTSBackType() : Invalid BackType"),
        };
    }

    internal static IUnknownPtr* CreateInstance(IUnknownPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        // As in QueryInterface, the pointer is cleared before creation so that a "no such
        // interface" result leaves it null rather than raising an error.
        int status = CoCreateInstance(_Result, clsid, pOuter, dwClsContext);
        // Any other negative status goes to _com_issue_error. A non-negative status returns the
        // slot as CoCreateInstance filled it.
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    /// <summary>
    /// Same creation pattern as the IUnknownPtr overload, applied to a server slot: clear the slot,
    /// create, and tolerate only the one failure code.
    /// </summary>
    internal static ItsServerPtr* CreateInstance(ItsServerPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        int status = CoCreateInstance(_Result, clsid, pOuter, dwClsContext);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    /// <summary>
    /// Checked read: a null server slot is passed to _com_issue_error instead of being returned.
    /// </summary>
    internal static ITS_tsServer.ItsServer* DereferenceServer(ItsServerPtr* _Left)
    {
        ITS_tsServer.ItsServer* itsServer = *(ITS_tsServer.ItsServer**)_Left;
        if (itsServer == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return itsServer;
    }

    /// <summary>
    /// Same clear, create and filter sequence as the other CreateInstance overloads, for a
    /// portfolio manager slot.
    /// </summary>
    internal static IPortfolioManagerPtr* CreateInstance(IPortfolioManagerPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        int status = CoCreateInstance(_Result, clsid, pOuter, dwClsContext);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static ITS_Portfolio.IPortfolioManager* GetPortfolioManager(IPortfolioManagerPtr* _Left)
    {
        ITS_Portfolio.IPortfolioManager* ptr = *(ITS_Portfolio.IPortfolioManager**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    /// <summary>
    /// A plain non-null test with no operand rule, usable after CreateInstance to see whether
    /// creation produced an object.
    /// </summary>
    internal static bool HasPortfolioManager(IPortfolioManagerPtr* _Left) => *(void**)_Left != null;

    /// <summary>
    /// Same creation pattern as the other overloads. Because one failure code is tolerated, the
    /// slot can still be null afterwards, and GetTradingServerPtr does not check for that.
    /// </summary>
    internal static ITradingServerPtr* CreateInstance(ITradingServerPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        int status = CoCreateInstance(_Result, clsid, pOuter, dwClsContext);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    /// <summary>
    /// Unlike DereferenceServer and GetPortfolioManager, this accessor does not check for null.
    /// </summary>
    internal static ITS_Trading_Server.ITradingServer* GetTradingServerPtr(ITradingServerPtr* _Left) => *(ITS_Trading_Server.ITradingServer**)_Left;

    /// <summary>
    /// Allocates a normal GCHandle so the manager stays reachable while native code holds the
    /// handle; each handle must later be released exactly once through FreePortfolioManagerHandle,
    /// or it is never collected.
    /// </summary>
    internal static PortfolioManagerHandle* AllocPortfolioManagerHandle(PortfolioManagerHandle* _r, PortfolioManagerAdapter.portfolio.PortfolioManager _obj)
    {
        // The handle's IntPtr form is stored as a raw pointer in the first word of _r, which is
        // the form native code carries. Every later Get, Set or Free turns that same word back
        // into the handle with GCHandle.FromIntPtr.
        GCHandle gCHandle = GCHandle.Alloc(_obj);
        *(void**)_r = GCHandle.ToIntPtr(gCHandle).ToPointer();
        return _r;
    }

    /// <summary>
    /// Frees the GCHandle stored in the slot and then nulls the slot. A second Free, or a later Get
    /// on the same slot, then calls FromIntPtr with zero, which throws InvalidOperationException.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreePortfolioManagerHandle(PortfolioManagerHandle* _h)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_h));
        gCHandle.Free();
        *(void**)_h = null;
    }

    /// <summary>
    /// Changes the target of an existing handle without allocating a new one, so the pointer value
    /// held by native code stays valid. The slot must already hold a live handle from
    /// AllocPortfolioManagerHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static PortfolioManagerHandle* SetPortfolioManagerHandle(PortfolioManagerHandle* _h, PortfolioManagerAdapter.portfolio.PortfolioManager _obj)
    {
        GCHandle hnd = GCHandle.FromIntPtr(new IntPtr(*(void**)_h));
        hnd.Target = _obj;
        return _h;
    }

    /// <summary>
    /// Casts the handle's target back to PortfolioManager. A handle with a null target yields null,
    /// and a target of another type throws InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static PortfolioManagerAdapter.portfolio.PortfolioManager GetPortfolioManagerFromHandle(PortfolioManagerHandle* _h)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_h));
        return (PortfolioManagerAdapter.portfolio.PortfolioManager)gCHandle.Target;
    }

    internal static bv* SetNull(bv* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// A plain non-null test on the slot's first word.
    /// </summary>
    internal static bool IsNotNull(bv* _Left) => *(void**)_Left != null;

    internal static ISymbolsGridPtr* SetNull(ISymbolsGridPtr* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static IStrategyObjectPtr* SetNull(IStrategyObjectPtr* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// Reports exactly one type info for any object: it writes 1 and returns 0, and _pSub is never
    /// read. A null output pointer returns the error code without writing anything.
    /// </summary>
    internal static int GetTypeInfoCount(ATL.wb* _pSub, uint* pctinfo)
    {
        if (pctinfo == null)
        {
            return unchecked((int)0x80004003);
        }
        *pctinfo = 1u;
        return 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static EnvironmentHandle* SetEnvironmentHandle(EnvironmentHandle* _h, PMAdapterInterface.environment.IEnvironment _obj)
    {
        // Retargets the existing environment handle in place, as SetPortfolioManagerHandle does for
        // the manager handle.
        GCHandle hnd = GCHandle.FromIntPtr(new IntPtr(*(void**)_h));
        // The slot must already hold a live handle, created with a null target by
        // AllocEnvironmentHandle.
        hnd.Target = _obj;
        return _h;
    }

    /// <summary>
    /// Returns null until SetEnvironmentHandle has given the handle a target, because
    /// AllocEnvironmentHandle starts it empty.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static PMAdapterInterface.environment.IEnvironment GetEnvironmentFromHandle(EnvironmentHandle* _h)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_h));
        return (PMAdapterInterface.environment.IEnvironment)gCHandle.Target;
    }

    internal static boost.wd* SetNull(boost.wd* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// Reads the stored implementation pointer without a null check; DereferenceEnvironmentImpl
    /// below has the same body.
    /// </summary>
    internal static PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* GetEnvironmentImpl(boost.wd* _Left) => *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)_Left;

    internal static PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* DereferenceEnvironmentImpl(boost.wd* _Left) => *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)_Left;

    /// <summary>
    /// Checked read: a null grid manager slot is passed to _com_issue_error.
    /// </summary>
    internal static ITS_PortfolioGrid.IGridManager* GetGridManager(IGridManagerPtr* _Left)
    {
        ITS_PortfolioGrid.IGridManager* ptr = *(ITS_PortfolioGrid.IGridManager**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static IConnectionPointPtr* SetNull(IConnectionPointPtr* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// Checked read; HasConnectionPoint is the non-raising test for the same slot.
    /// </summary>
    internal static IConnectionPoint* GetConnectionPoint(IConnectionPointPtr* _Left)
    {
        IConnectionPoint* ptr = *(IConnectionPoint**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static bool HasConnectionPoint(IConnectionPointPtr* _Left) => *(void**)_Left != null;

    /// <summary>
    /// Checked read; HasConnectionPointContainer is the non-raising test for the same slot.
    /// </summary>
    internal static IConnectionPointContainer* GetConnectionPointContainer(IConnectionPointContainerPtr* _Left)
    {
        IConnectionPointContainer* ptr = *(IConnectionPointContainer**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static bool HasConnectionPointContainer(IConnectionPointContainerPtr* _Left) => *(void**)_Left != null;

    /// <summary>
    /// Same free-then-clear order as FreePortfolioManagerHandle. A second call on the cleared slot
    /// passes zero to FromIntPtr, which throws.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeEnvironmentHandle(EnvironmentHandle* _h)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_h));
        gCHandle.Free();
        *(void**)_h = null;
    }

    /// <summary>
    /// Exchanges the two stored implementation pointers through a temporary. No reference counts
    /// are touched, so each pointer's ownership moves with it.
    /// </summary>
    internal static void Swap(boost.wd* x, boost.wd* rhs)
    {
        PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* px_ = *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)x;
        *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)x = *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)rhs;
        *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)rhs = px_;
    }

    internal static IUnknownPtr* CreateComPointer(IUnknownPtr* _Result, PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* p)
    {
        // Unlike CreateInstance, the result slot is not cleared here before the query.
        int status = _QueryInterface(_Result, p);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    /// <summary>
    /// Stores the PortfolioManagerImpl pointer that t points at, not the address of t itself.
    /// GetManagerImpl and SelectManagerImpl later return the address of this stored word, so
    /// dereferencing their result yields the same implementation pointer.
    /// </summary>
    internal static boost._bi.vm* InitManagerImplRef(boost._bi.vm* _Result, PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl** t)
    {
        *(void**)_Result = *(void**)t;
        return _Result;
    }

    /// <summary>
    /// Runs the sink destructor on this object viewed as the wo type, using the same address.
    /// </summary>
    internal static void DestroySink(PortfolioManagerAdapter.portfolio.details.wn* _this) => SinkDtor((sink_helper.details.wo*)_this);

    internal static ATL.wb* Forward(ATL.wb* _U) => _U;

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static EnvironmentHandle* AllocEnvironmentHandle(EnvironmentHandle* _Result)
    {
        // Allocates a handle with no target so it can be retargeted later with
        // SetEnvironmentHandle; it must still be freed through FreeEnvironmentHandle.
        GCHandle gCHandle = GCHandle.Alloc(null);
        *(void**)_Result = GCHandle.ToIntPtr(gCHandle).ToPointer();
        return _Result;
    }

    /// <summary>
    /// Deletes the owned object but leaves the slot unchanged, so GetOwnedPointer must not be used
    /// on this slot after this call.
    /// </summary>
    internal static void DeleteOwnedPointer(std.wq* _Left) => delete(*(void**)_Left);

    /// <summary>
    /// Reads the owned pointer without giving up ownership; PeekOwnedPointer has the same body.
    /// </summary>
    internal static boost._bi.wk* GetOwnedPointer(std.wq* _Left) => *(boost._bi.wk**)_Left;

    internal static boost._bi.wk* PeekOwnedPointer(std.wq* _Left) => *(boost._bi.wk**)_Left;

    /// <summary>
    /// Unlike the PortfolioClientEnviromentImpl overload, this one clears the slot before the
    /// query, so a tolerated failure leaves it null.
    /// </summary>
    internal static IUnknownPtr* CreateComPointer(IUnknownPtr* _Result, ATL.wm* p)
    {
        *(void**)_Result = null;
        int status = _QueryInterface(_Result, p);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    /// <summary>
    /// Checked read: a null events slot is passed to _com_issue_error.
    /// </summary>
    internal static ITS_PortfolioStrategy.IStrategyEvents* GetStrategyEvents(IStrategyEventsPtr* _Left)
    {
        ITS_PortfolioStrategy.IStrategyEvents* ptr = *(ITS_PortfolioStrategy.IStrategyEvents**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    /// <summary>
    /// Same operand rule as IsSymbolsGridSet, for the strategy events slot.
    /// </summary>
    internal static bool IsStrategyEventsSet(IStrategyEventsPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static bool IsStrategyEventsNull(IStrategyEventsPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    /// <summary>
    /// The slot takes ownership of _Ptr, which DeleteOwnedPointer later deletes.
    /// </summary>
    internal static std.wq* InitOwnedPointer(std.wq* _Result, boost._bi.wk* _Ptr)
    {
        *(boost._bi.wk**)_Result = _Ptr;
        return _Result;
    }

    /// <summary>
    /// Stores the address of a1, not its value, so the referenced EDataChanged must stay alive for
    /// as long as this reference is used.
    /// </summary>
    internal static boost._bi.xb* InitValueRef(boost._bi.xb* _Result, ITS_PortfolioStrategy.EDataChanged* a1)
    {
        *(ITS_PortfolioStrategy.EDataChanged**)_Result = a1;
        return _Result;
    }

    internal static boost.vf* Forward(boost.vf* _U) => _U;

    internal static boost.vg* Forward(boost.vg* x) => x;

    /// <summary>
    /// The integer argument is ignored and the member-function object is returned as is.
    /// </summary>
    internal static boost._mfi.vh* InitMemberFunction(boost._mfi.vh* f, int __unnamed001) => f;

    /// <summary>
    /// _Left is ignored; the stored word in v is reinterpreted as the address of a
    /// PortfolioManagerImpl pointer.
    /// </summary>
    internal static PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl** SelectManagerImpl(boost._bi.wt* _Left, boost._bi.vm* v) => (PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl**)v;

    internal static PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl** GetManagerImpl(boost._bi.vm* _Left) => (PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl**)_Left;

    internal static int FinalConstruct(ATL.CComObjectRootBase* _this) => 0;

    internal static void FinalRelease(ATL.CComObjectRootBase* _this)
    {
    }

    /// <summary>
    /// Zeroes the first int of the object and returns it; no other field is written.
    /// </summary>
    internal static ATL.CComObjectRootBase* ComObjectRootBaseCtor(ATL.CComObjectRootBase* _Result)
    {
        *(int*)_Result = 0;
        return _Result;
    }

    internal static void ComObjectRootBaseDtor(ATL.CComObjectRootBase* _Result)
    {
    }

    /// <summary>
    /// Initialises the section with a spin count of 0. On failure, GetLastError is converted with
    /// the same rule as HRESULT_FROM_WIN32, so a code of 8 becomes 0x80070008; on success the
    /// method returns 0.
    /// </summary>
    internal static int InitCriticalSection(ATL.CComCriticalSection* x)
    {
        int result = 0;
        if (InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)x, 0u) == 0)
        {
            uint num = GetLastError();
            result = (int)(((int)num <= 0) ? num : ((num & 0xFFFF) | 0x80070000));
        }
        return result;
    }

    internal static int _AtlFinalConstruct(ATL.CComObjectRootBase* _this) => 0;

    internal static void SetVoid(ATL.CComObjectRootBase* _this, void* __unnamed001)
    {
    }

    internal static void _AtlFinalRelease(ATL.CComObjectRootBase* _this)
    {
    }

    internal static void CriticalSectionCtor(ATL.CComCriticalSection* _Result)
    {
    }

    /// <summary>
    /// Deletes the section and always returns 0. It must not be called while the section is locked
    /// or still in use.
    /// </summary>
    internal static int TermCriticalSection(ATL.CComCriticalSection* _cs)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)(void*)_cs);
        return 0;
    }

    /// <summary>
    /// lstrlenW counts UTF-16 characters up to, but not including, the terminating null.
    /// </summary>
    internal static int ocslen(char* x) => lstrlenW(x);

    internal static ATL._ATL_SAFE_ALLOCA_IMPL.yc* SetNull(ATL._ATL_SAFE_ALLOCA_IMPL.yc* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static void CrtFree(void* p) => free(p);

    /// <summary>
    /// No conversion is done: lp is returned unchanged and the size argument is ignored.
    /// </summary>
    internal static char* T2OLE_EX(char* lp, uint __unnamed001) => lp;

    internal static ATL.yd* SetNull(ATL.yd* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.ye* SetNull(ATL.ye* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ITypeInfo** GetTypeInfoAddress(ATL.yd* _pInfo) => (ITypeInfo**)_pInfo;

    internal static ATL.yf* SetNull(ATL.yf* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.yg* SetNull(ATL.yg* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.yh* GetTypeInfoNoAddRef(ATL.yd* _pInfo) => *(ATL.yh**)_pInfo;

    internal static ITypeInfo2** GetTypeInfo2Address(ATL.yf* _pInfo) => (ITypeInfo2**)_pInfo;

    internal static IUnknown* GetUnknown(ATL.ux* _pp) => *(IUnknown**)_pp;

    internal static ITypeInfo2* GetTypeInfo2(ATL.yf* _pInfo) => *(ITypeInfo2**)_pInfo;

    internal static ITypeInfo* GetTypeInfo(ATL.yd* _pInfo) => *(ITypeInfo**)_pInfo;

    /// <summary>
    /// Returns the stored pointer and clears the slot, so ownership passes to the caller and the
    /// slot reads as empty afterwards.
    /// </summary>
    internal static ITypeInfo* DetachTypeInfo(ATL.yd* _pInfo)
    {
        ITypeInfo* result = *(ITypeInfo**)_pInfo;
        *(ITypeInfo**)_pInfo = null;
        return result;
    }

    /// <summary>
    /// Stores hr as the exception's first int and returns the same object.
    /// </summary>
    internal static ATL.CAtlException* AtlExceptionCtor(ATL.CAtlException* _Result, int hr)
    {
        *(int*)_Result = hr;
        return _Result;
    }

    /// <summary>
    /// Frees the BSTR held in the first field of the dispid entry.
    /// </summary>
    internal static void StringDispidDtor(ATL.CComTypeInfoHolder.stringdispid* _pInfo) => SysFreeString(*(char**)_pInfo);

    /// <summary>
    /// Starts with a null BSTR, so ComBSTRDtor on an unused object passes null to SysFreeString,
    /// which is allowed.
    /// </summary>
    internal static ATL.CComBSTR* ComBSTRCtor(ATL.CComBSTR* _Result)
    {
        *(char**)_Result = null;
        return _Result;
    }

    internal static void ComBSTRDtor(ATL.CComBSTR* _this) => SysFreeString(*(char**)_this);

    internal static char** GetBstrAddress(ATL.CComBSTR* _this) => (char**)_this;

    /// <summary>
    /// Hands out the BSTR and nulls the field, so ComBSTRDtor will not free it; the caller must
    /// free it with SysFreeString.
    /// </summary>
    internal static char* DetachBstr(ATL.CComBSTR* _this)
    {
        char* result = *(char**)_this;
        *(char**)_this = null;
        return result;
    }

    internal static char* GetBstr(ATL.CComBSTR* _this) => *(char**)_this;

    /// <summary>
    /// VariantInit must run first so that VariantCopy, which clears its destination before copying,
    /// sees a valid empty variant. A failing copy status is passed to _com_issue_error.
    /// </summary>
    internal static _variant_t* VariantCopyCtor(_variant_t* _Result, tagVARIANT* varSrc)
    {
        VariantInit((tagVARIANT*)_Result);
        int status = VariantCopy((tagVARIANT*)_Result, varSrc);
        if (status < 0)
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static boost.vg* Move(boost.vg* x) => x;

    internal static boost.vf* Move(boost.vf* _U) => _U;

    /// <summary>
    /// A noncopyable base owns nothing, so this has nothing to destroy.
    /// </summary>
    internal static void DestroyEmpty(boost.noncopyable_.noncopyable* _this)
    {
    }

    internal static boost.noncopyable_.noncopyable* Forward(boost.noncopyable_.noncopyable* _U) => _U;

    internal static int UIntAdd7(uint uAugend, uint uAddend, uint* puResult)
    {
        // Same wrap-around overflow check as UIntAdd6; on overflow *puResult is not written.
        uint result = uAugend + uAddend;
        if (result < uAddend)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = result;
        return 0;
    }

    internal static int UIntMult7(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // Same 64-bit overflow check as UIntMult6; *puResult is written only when the product fits
        // in 32 bits.
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num > 4294967295L)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = (uint)num;
        return 0;
    }

    /// <summary>
    /// Leaves the section and always reports success. Each call must pair with an earlier
    /// LockCriticalSection on the same thread.
    /// </summary>
    internal static int UnlockCriticalSection(ATL.CComCriticalSection* _cs)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(void*)_cs);
        return 0;
    }

    /// <summary>
    /// Blocks until the section is entered and always returns 0. UnlockCriticalSection must follow
    /// on the same thread.
    /// </summary>
    internal static int LockCriticalSection(ATL.CComCriticalSection* _cs)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)(void*)_cs);
        return 0;
    }

    internal static int UIntAdd8(uint uAugend, uint uAddend, uint* puResult)
    {
        // Same wrap-around overflow check as UIntAdd6.
        uint result = uAugend + uAddend;
        if (result < uAddend)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = result;
        return 0;
    }

    internal static int UIntMult8(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // Same 64-bit overflow check as UIntMult6.
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num > 4294967295L)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = (uint)num;
        return 0;
    }

    /// <summary>
    /// The first word of the strategy implementation is read as a GCHandle to the managed Strategy.
    /// Its target is cast and called without a null check.
    /// </summary>
    internal static bool IsEditMode(PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* x)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)x));
        return ((PortfolioManagerAdapter.portfolio.Strategy)gCHandle.Target).IsEditMode();
    }

    /// <summary>
    /// Each corner arrives as one 64-bit packed value that GridRC unpacks. The range is built from
    /// begin to end, the integer change kind is mapped through ToChangeType, and 0 is returned once
    /// the callback completes.
    /// </summary>
    internal static int OnGridChange(PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* _this, ulong* _Begin, ulong* _End, int _change_t)
    {
        PMAdapterInterface.GridRC end = new PMAdapterInterface.GridRC(*_End);
        PMAdapterInterface.GridRC begin = new PMAdapterInterface.GridRC(*_Begin);
        PMAdapterInterface.GridRange range = new PMAdapterInterface.GridRange(begin, end);
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_this));
        ((PortfolioManagerAdapter.portfolio.Strategy)gCHandle.Target).on_grid_change(range, ToChangeType(_change_t));
        return 0;
    }

    /// <summary>
    /// Only -1, the VARIANT_BOOL true value, counts as forced. 1 or any other nonzero short is
    /// passed on as not forced.
    /// </summary>
    internal static int OnStrategyChange(PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* _this, short _force)
    {
        bool forced = _force == -1;
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_this));
        ((PortfolioManagerAdapter.portfolio.Strategy)gCHandle.Target).on_strategy_change(forced);
        return 0;
    }

    internal static StrategyHandle* AllocStrategyHandle(StrategyHandle* _r, PortfolioManagerAdapter.portfolio.Strategy _obj)
    {
        // As in AllocPortfolioManagerHandle, the handle keeps the Strategy reachable from native
        // code until it is freed.
        GCHandle gCHandle = GCHandle.Alloc(_obj);
        *(void**)_r = GCHandle.ToIntPtr(gCHandle).ToPointer();
        // Returns _r, whose first word now holds the handle, ready to be read back through
        // GCHandle.FromIntPtr.
        return _r;
    }
}
