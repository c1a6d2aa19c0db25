using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static bool ina(ISymbolsGridPtr* _Left, int _Right)
    {
        // A nonzero right operand is rejected with the null-pointer HRESULT, so only a comparison
        // against a literal 0 is allowed; the result is true when the wrapped pointer is set.
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static bool inb(IOptimizerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static bool inc(IMemoryStgPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static void inl(PortfolioManagerAdapter.portfolio.old_serialize.CDataRangeGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => iol(_obj, _arch);

    internal static void inm(PortfolioManagerAdapter.portfolio.old_serialize.CDataSeriesPropertiesGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => iom(_obj, _arch);

    /// <summary>
    /// Negated form of ina: true when the wrapped pointer is null, with the same rule that the
    /// right operand must be 0.
    /// </summary>
    internal static bool ino(ISymbolsGridPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static bool inp(IOptimizerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static bool inq(IMemoryStgPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static void inv(PortfolioManagerAdapter.portfolio.old_serialize.CDataRangeGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => iol(_obj, _arch);

    internal static void inw(PortfolioManagerAdapter.portfolio.old_serialize.CDataSeriesPropertiesGroup* _obj, mcstg_helpers.CMCStgLoadArhive* _arch) => iom(_obj, _arch);

    internal static std.sv* iod(std.sv* _Arg) => _Arg;

    internal static std._Scalar_ptr_iterator_tag iof(sbyte* _Param_1, sbyte* _Param_2)
    {
        std._Scalar_ptr_iterator_tag _Result = default(std._Scalar_ptr_iterator_tag);
        return _Result;
    }

    internal static sbyte* ioh(sbyte* _Src) => _Src;

    internal static void ims(sbyte* _First, sbyte* _Last, std.ub* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static sbyte* ioj(sbyte* _Result) => (sbyte*)0;

    internal static ITS_PortfolioStrategy.IStrategyManager* ioo(IStrategyManagerPtr* _Left) => *(ITS_PortfolioStrategy.IStrategyManager**)_Left;

    internal static bool ipb(IStrategyObjectPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static bool ipc(IPortfolioPropertiesPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static bool ipd(IStrategyObjectPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static bool ipe(IPortfolioPropertiesPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static IMCPersistPtr* ipn(IMCPersistPtr* _Left, IUnknown* _Right)
    {
        *(void**)_Left = null;
        // The slot is cleared first so that a failed query leaves a null pointer behind instead of
        // stale data.
        int status = ipm(_Left, _Right);
        // A "no such interface" result is not raised; the pointer simply stays null, so callers
        // must check it (for example with ipq) before use.
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Left;
    }

    internal static bool ipq(IMCPersistPtr* _Left) => (*(void**)_Left != null) ? true : false;

    internal static ITS_MCStg.IMCPersist* ipr(IMCPersistPtr* _Left)
    {
        // A null pointer is raised as the null-pointer HRESULT through _com_issue_error, so a
        // dereference path never receives null.
        ITS_MCStg.IMCPersist* ptr = *(ITS_MCStg.IMCPersist**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    /// <summary>
    /// Unlike ipx, this accessor does not check for null and may return a null storage pointer.
    /// </summary>
    internal static ITS_MCStg.IMCStorage* ips(IMCStoragePtr* _Left) => *(ITS_MCStg.IMCStorage**)_Left;

    internal static mcstg_helpers.CMCStgSaveArhive* ipw(mcstg_helpers.CMCStgSaveArhive* _obj, IMCStoragePtr* _storage, IMCContextPtr* _context)
    {
        ipu((mcstg_helpers.serialization.SaveArchiveBase*)_obj, _storage, _context);
        return _obj;
    }

    internal static ITS_MCStg.IMCStorage* ipx(IMCStoragePtr* _Left)
    {
        ITS_MCStg.IMCStorage* ptr = *(ITS_MCStg.IMCStorage**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static ITS_MCStg.IMCContext* ipy(IMCContextPtr* _Left) => *(ITS_MCStg.IMCContext**)_Left;

    /// <summary>
    /// The variant type tag is read from the first field of the VARIANT and passed along with the
    /// data.
    /// </summary>
    internal static int ipf(mcstg_helpers.CMCStgLoadArhive* _obj, tagVARIANT* _data, _bstr_t* _PropName) => ipz(_obj, _data, *(ushort*)_data, _PropName);

    internal static sbyte* iqd(sbyte* _First1, sbyte* _First2, ulong _Count) => (sbyte*)memmove(_First1, _First2, _Count);

    /// <summary>
    /// The maximum allocation size reported here is the largest ulong value.
    /// </summary>
    internal static ulong iqh(std.ub* _Al_present) => unchecked((ulong)(-1));

    /// <summary>
    /// The maximum reported here is one less than the largest ulong value.
    /// </summary>
    internal static ulong iqi(std.tq* _Al_present) => unchecked((ulong)(-2));

    internal static bool iqq(_bstr_t* _Left, _bstr_t* str) => (iqp(_Left, str) != 0) ? true : false;

    internal static bool iqu(IStrategyManagerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static bool iqv(IStrategyManagerPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static ITS_Portfolio.IPortfolioManager* irf(IPortfolioManagerPtr* _Left)
    {
        ITS_Portfolio.IPortfolioManager* ptr = *(ITS_Portfolio.IPortfolioManager**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static std.ub* irl(std.ub* _Left, std.ub* _Al) => _Left;

    internal static std.uv* irm(std.uv* _Result, std.ub* _Al) => _Result;

    internal static std.ub* irl(std.ub* _Al) => _Al;

    internal static void irn(std.uv* _Ptr)
    {
    }

    internal static void irp(std.ub* __unnamed000, sbyte* _Ptr, ulong __unnamed002)
    {
        delete(_Ptr);
    }

    internal static void irq(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal static int isj(uint uAugend, uint uAddend, uint* puResult)
    {
        // Unsigned addition wraps instead of throwing, so a sum smaller than an operand shows that
        // it overflowed. For example, 0xFFFFFFFF + 2 wraps to 1, which is less than 2.
        uint result = uAugend + uAddend;
        if (result < uAddend)
        {
            // Overflow is reported as an HRESULT and the output is left untouched, so callers must
            // check the return before reading *puResult.
            return unchecked((int)0x80070216);
        }
        *puResult = result;
        return 0;
    }

    internal static int isk(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // The product is computed in 64 bits so it cannot wrap. For example, 0x10000 * 0x10000 =
        // 0x100000000, which is above uint.MaxValue and is rejected.
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num > 4294967295L)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = (uint)num;
        return 0;
    }

    internal static mcstg_helpers.CMCStgLoadArhive* isu(mcstg_helpers.CMCStgLoadArhive* _obj, IMCStoragePtr* _storage, IMCContextPtr* _context)
    {
        isq((mcstg_helpers.serialization.LoadArchiveBase*)_obj, _storage, _context);
        return _obj;
    }

    internal static CStoragesFactory* isx(CStoragesFactory* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    /// <summary>
    /// Maps a Win32 error code to an HRESULT in facility 7 with the failure bit set, keeping only
    /// the low 16 bits; a value that is zero or already negative as an int passes through
    /// unchanged. For example, 5 becomes 0x80070005, and 0 stays 0 (success).
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x) => (int)((int)x <= 0 ? x : ((x & 0xFFFF) | 0x80070000));

    internal static ATL.ux* isz(ATL.ux* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.uy* ita(ATL.uy* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static IUnknown** itd(ATL.ux* _U) => (IUnknown**)_U;

    internal static ATL.uz* ite(ATL.ux* _pp) => *(ATL.uz**)_pp;

    internal static ATL.va* itg(ATL.va* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.vb* ith(ATL.vb* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.vc* itl(ATL.va* _pp) => *(ATL.vc**)_pp;

    internal static int ito(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* _this) => 0;

    internal static void itp(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* _this)
    {
    }

    /// <summary>
    /// Only 0 and 1 have their own mapping; every other value, including negative ones, is reported
    /// as a graph change.
    /// </summary>
    internal static PMAdapterInterface.ChangeType iuu(int _ch_t)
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
    /// Only the two known back types map to numeric codes; any other value throws instead of
    /// passing an unknown code to native code.
    /// </summary>
    internal static int iuv(PMAdapterInterface.portfolio.SBackInterval.BackType type)
    {
        return type switch
        {
            PMAdapterInterface.portfolio.SBackInterval.BackType.PriceGrids => 275,
            PMAdapterInterface.portfolio.SBackInterval.BackType.Bars => 274,
            _ => throw new System.Exception("ToTSBackType() : Invalid BackType"),
        };
    }

    internal static IUnknownPtr* gij(IUnknownPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        // As in ipn, the pointer is cleared before creation so that a "no such interface" result
        // leaves it null rather than raising an error.
        int status = jef(_Result, clsid, pOuter, dwClsContext);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static ItsServerPtr* ivb(ItsServerPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        int status = iws(_Result, clsid, pOuter, dwClsContext);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static ITS_tsServer.ItsServer* ivc(ItsServerPtr* _Left)
    {
        ITS_tsServer.ItsServer* itsServer = *(ITS_tsServer.ItsServer**)_Left;
        if (itsServer == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return itsServer;
    }

    internal static IPortfolioManagerPtr* ivd(IPortfolioManagerPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        int status = iwu(_Result, clsid, pOuter, dwClsContext);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static ITS_Portfolio.IPortfolioManager* ivf(IPortfolioManagerPtr* _Left)
    {
        ITS_Portfolio.IPortfolioManager* ptr = *(ITS_Portfolio.IPortfolioManager**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static bool ivg(IPortfolioManagerPtr* _Left) => (*(void**)_Left != null) ? true : false;

    internal static ITradingServerPtr* ivh(ITradingServerPtr* _Result, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(void**)_Result = null;
        int status = iww(_Result, clsid, pOuter, dwClsContext);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    /// <summary>
    /// Unlike ivc and ivf, this accessor does not check for null.
    /// </summary>
    internal static ITS_Trading_Server.ITradingServer* ivj(ITradingServerPtr* _Left) => *(ITS_Trading_Server.ITradingServer**)_Left;

    /// <summary>
    /// Allocates a normal GCHandle so the manager stays reachable while native code holds the
    /// handle; each handle must later be released exactly once through ivl, or it is never
    /// collected.
    /// </summary>
    internal static PortfolioManagerHandle* ivk(PortfolioManagerHandle* _r, PortfolioManagerAdapter.portfolio.PortfolioManager _obj)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.Alloc(_obj);
        *(void**)_r = System.Runtime.InteropServices.GCHandle.ToIntPtr(gCHandle).ToPointer();
        return _r;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void ivl(PortfolioManagerHandle* _h)
    {
        // Frees the handle and clears the slot so the same handle cannot be freed twice through
        // this slot.
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_h));
        gCHandle.Free();
        *(void**)_h = null;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static PortfolioManagerHandle* ivm(PortfolioManagerHandle* _h, PortfolioManagerAdapter.portfolio.PortfolioManager _obj)
    {
        // Retargets the existing handle rather than allocating a new one, so the handle value
        // stored on the native side stays valid.
        System.Runtime.InteropServices.GCHandle hnd = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_h));
        hnd.Target = _obj;
        return _h;
    }

    [System.Security.SecuritySafeCritical]
    internal static PortfolioManagerAdapter.portfolio.PortfolioManager ivn(PortfolioManagerHandle* _h)
    {
        // Returns null when the handle's target has been cleared; the cast throws if the target is
        // not a PortfolioManager.
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_h));
        return (PortfolioManagerAdapter.portfolio.PortfolioManager)gCHandle.Target;
    }

    internal static bv* ivt(bv* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static bool ivv(bv* _Left) => (*(void**)_Left != null) ? true : false;

    internal static ISymbolsGridPtr* ijx(ISymbolsGridPtr* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static IStrategyObjectPtr* iop(IStrategyObjectPtr* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static int ivy(ATL.wb* _pSub, uint* pctinfo)
    {
        // A null output pointer is reported as the null-pointer HRESULT; otherwise exactly one
        // type info is reported.
        if (pctinfo == null)
        {
            return unchecked((int)0x80004003);
        }
        *pctinfo = 1u;
        return 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static EnvironmentHandle* iwd(EnvironmentHandle* _h, PMAdapterInterface.environment.IEnvironment _obj)
    {
        // Retargets the existing environment handle in place, as ivm does for the manager handle.
        System.Runtime.InteropServices.GCHandle hnd = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_h));
        hnd.Target = _obj;
        return _h;
    }

    [System.Security.SecuritySafeCritical]
    internal static PMAdapterInterface.environment.IEnvironment iwe(EnvironmentHandle* _h)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_h));
        return (PMAdapterInterface.environment.IEnvironment)gCHandle.Target;
    }

    internal static boost.wd* iwf(boost.wd* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* iwh(boost.wd* _Left) => *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)_Left;

    internal static PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* iwi(boost.wd* _Left) => *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)_Left;

    internal static ITS_PortfolioGrid.IGridManager* iwk(IGridManagerPtr* _Left)
    {
        ITS_PortfolioGrid.IGridManager* ptr = *(ITS_PortfolioGrid.IGridManager**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static IConnectionPointPtr* iwm(IConnectionPointPtr* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static IConnectionPoint* iwq(IConnectionPointPtr* _Left)
    {
        IConnectionPoint* ptr = *(IConnectionPoint**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static bool iwr(IConnectionPointPtr* _Left) => (*(void**)_Left != null) ? true : false;

    internal static IConnectionPointContainer* ixd(IConnectionPointContainerPtr* _Left)
    {
        IConnectionPointContainer* ptr = *(IConnectionPointContainer**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static bool ixe(IConnectionPointContainerPtr* _Left) => (*(void**)_Left != null) ? true : false;

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void ixs(EnvironmentHandle* _h)
    {
        // Frees the environment handle and clears the slot to prevent a second free.
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_h));
        gCHandle.Free();
        *(void**)_h = null;
    }

    /// <summary>
    /// Swaps the raw pointers only; no reference counts or ownership change.
    /// </summary>
    internal static void ixt(boost.wd* x, boost.wd* rhs)
    {
        PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* px_ = *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)x;
        *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)x = *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)rhs;
        *(PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl**)rhs = px_;
    }

    internal static IUnknownPtr* iyc(IUnknownPtr* _Result, PortfolioManagerAdapter.portfolio.details.PortfolioClientEnviromentImpl* p)
    {
        // Unlike gij, the result slot is not cleared here before the query.
        int status = izq(_Result, p);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static boost._bi.vm* iyp(boost._bi.vm* _Result, PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl** t)
    {
        *(void**)_Result = *(void**)t;
        return _Result;
    }

    internal static void iyz(PortfolioManagerAdapter.portfolio.details.wn* _this) => izc((sink_helper.details.wo*)_this);

    internal static ATL.wb* iza(ATL.wb* _U) => _U;

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static EnvironmentHandle* ize(EnvironmentHandle* _Result)
    {
        // Allocates a handle with no target so it can be retargeted later with iwd; it must still
        // be freed through ixs.
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(void**)_Result = System.Runtime.InteropServices.GCHandle.ToIntPtr(gCHandle).ToPointer();
        return _Result;
    }

    internal static void izh(std.wq* _Left) => delete(*(void**)_Left);

    internal static boost._bi.wk* izk(std.wq* _Left) => *(boost._bi.wk**)_Left;

    internal static boost._bi.wk* izl(std.wq* _Left) => *(boost._bi.wk**)_Left;

    internal static IUnknownPtr* izo(IUnknownPtr* _Result, ATL.wm* p)
    {
        *(void**)_Result = null;
        int status = jbk(_Result, p);
        if (status < 0 && status != unchecked((int)0x80004002))
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static ITS_PortfolioStrategy.IStrategyEvents* jab(IStrategyEventsPtr* _Left)
    {
        ITS_PortfolioStrategy.IStrategyEvents* ptr = *(ITS_PortfolioStrategy.IStrategyEvents**)_Left;
        if (ptr == null)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return ptr;
    }

    internal static bool jac(IStrategyEventsPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left != null;
    }

    internal static bool jaw(IStrategyEventsPtr* _Left, int _Right)
    {
        if (_Right != 0)
        {
            _com_issue_error(unchecked((int)0x80004003));
        }
        return *(void**)_Left == null;
    }

    internal static std.wq* jbh(std.wq* _Result, boost._bi.wk* _Ptr)
    {
        *(boost._bi.wk**)_Result = _Ptr;
        return _Result;
    }

    internal static boost._bi.xb* jbj(boost._bi.xb* _Result, ITS_PortfolioStrategy.EDataChanged* a1)
    {
        *(ITS_PortfolioStrategy.EDataChanged**)_Result = a1;
        return _Result;
    }

    internal static boost.vf* jbn(boost.vf* _U) => _U;

    internal static boost.vg* jbo(boost.vg* x) => x;

    internal static boost._mfi.vh* jbq(boost._mfi.vh* f, int __unnamed001) => f;

    internal static PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl** jbr(boost._bi.wt* _Left, boost._bi.vm* v) => (PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl**)v;

    internal static PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl** jbs(boost._bi.vm* _Left) => (PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl**)_Left;

    internal static int jbu(ATL.CComObjectRootBase* _this) => 0;

    internal static void jbv(ATL.CComObjectRootBase* _this)
    {
    }

    internal static ATL.CComObjectRootBase* jbz(ATL.CComObjectRootBase* _Result)
    {
        *(int*)_Result = 0;
        return _Result;
    }

    internal static void jca(ATL.CComObjectRootBase* _Result)
    {
    }

    internal static int jcb(ATL.CComCriticalSection* x)
    {
        int result = 0;
        // A zero return means the critical section could not be initialised; the result stays 0
        // (success) on any other return.
        if (InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)x, 0u) == 0)
        {
            uint num = GetLastError();
            // Same mapping as HRESULT_FROM_WIN32: a positive GetLastError value such as 8 becomes
            // 0x80070008, so callers see a failing HRESULT instead of a raw Win32 code.
            result = (int)(((int)num <= 0) ? num : ((num & 0xFFFF) | 0x80070000));
        }
        return result;
    }

    internal static int jcd(ATL.CComObjectRootBase* _this) => 0;

    internal static void jce(ATL.CComObjectRootBase* _this, void* __unnamed001)
    {
    }

    internal static void jcf(ATL.CComObjectRootBase* _this)
    {
    }

    internal static void jcg(ATL.CComCriticalSection* _Result)
    {
    }

    internal static int jch(ATL.CComCriticalSection* _cs)
    {
        // The critical section must not be in use when it is deleted, and it must not be entered
        // afterwards.
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)(void*)_cs);
        return 0;
    }

    internal static int ocslen(char* x) => lstrlenW(x);

    internal static ATL._ATL_SAFE_ALLOCA_IMPL.yc* jco(ATL._ATL_SAFE_ALLOCA_IMPL.yc* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static void jcp(void* p) => free(p);

    internal static char* T2OLE_EX(char* lp, uint __unnamed001) => lp;

    internal static ATL.yd* jcr(ATL.yd* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.ye* jcs(ATL.ye* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ITypeInfo** jct(ATL.yd* _pInfo) => (ITypeInfo**)_pInfo;

    internal static ATL.yf* jcw(ATL.yf* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.yg* jcx(ATL.yg* _Result)
    {
        *(void**)_Result = null;
        return _Result;
    }

    internal static ATL.yh* jdb(ATL.yd* _pInfo) => *(ATL.yh**)_pInfo;

    internal static ITypeInfo2** jdc(ATL.yf* _pInfo) => (ITypeInfo2**)_pInfo;

    internal static IUnknown* jde(ATL.ux* _pp) => *(IUnknown**)_pp;

    internal static ITypeInfo2* jdh(ATL.yf* _pInfo) => *(ITypeInfo2**)_pInfo;

    internal static ITypeInfo* jdi(ATL.yd* _pInfo) => *(ITypeInfo**)_pInfo;

    internal static ITypeInfo* jdk(ATL.yd* _pInfo)
    {
        // Hands over ownership: the holder is cleared, so the caller becomes responsible for
        // releasing the returned type info.
        ITypeInfo* result = *(ITypeInfo**)_pInfo;
        *(ITypeInfo**)_pInfo = null;
        return result;
    }

    internal static ATL.CAtlException* jdl(ATL.CAtlException* _Result, int hr)
    {
        *(int*)_Result = hr;
        return _Result;
    }

    internal static void jdv(ATL.CComTypeInfoHolder.stringdispid* _pInfo) => SysFreeString(*(char**)_pInfo);

    internal static ATL.CComBSTR* jdx(ATL.CComBSTR* _Result)
    {
        *(char**)_Result = null;
        return _Result;
    }

    internal static void jdy(ATL.CComBSTR* _this) => SysFreeString(*(char**)_this);

    internal static char** jdz(ATL.CComBSTR* _this) => (char**)_this;

    internal static char* jeb(ATL.CComBSTR* _this)
    {
        // Detaches the BSTR: the holder no longer owns it, and the caller must free it with
        // SysFreeString.
        char* result = *(char**)_this;
        *(char**)_this = null;
        return result;
    }

    internal static char* jec(ATL.CComBSTR* _this) => *(char**)_this;

    internal static _variant_t* gxc(_variant_t* _Result, tagVARIANT* varSrc)
    {
        // The destination must be initialised before VariantCopy, which clears the destination
        // before copying into it.
        VariantInit((tagVARIANT*)_Result);
        int status = VariantCopy((tagVARIANT*)_Result, varSrc);
        // A failed copy is raised through _com_issue_error.
        if (status < 0)
        {
            _com_issue_error(status);
        }
        return _Result;
    }

    internal static boost.vg* jep(boost.vg* x) => x;

    internal static boost.vf* jeq(boost.vf* _U) => _U;

    internal static void jer(boost.noncopyable_.noncopyable* _this)
    {
    }

    internal static boost.noncopyable_.noncopyable* jes(boost.noncopyable_.noncopyable* _U) => _U;

    internal static int jey(uint uAugend, uint uAddend, uint* puResult)
    {
        // Same wrap-around overflow check as isj; on overflow *puResult is not written.
        uint result = uAugend + uAddend;
        if (result < uAddend)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = result;
        return 0;
    }

    internal static int jez(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // Same 64-bit overflow check as isk; *puResult is written only when the product fits in 32
        // bits.
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num > 4294967295L)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = (uint)num;
        return 0;
    }

    internal static int jfc(ATL.CComCriticalSection* _cs)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(void*)_cs);
        return 0;
    }

    internal static int jfd(ATL.CComCriticalSection* _cs)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)(void*)_cs);
        return 0;
    }

    internal static int jfg(uint uAugend, uint uAddend, uint* puResult)
    {
        // Same wrap-around overflow check as isj.
        uint result = uAugend + uAddend;
        if (result < uAddend)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = result;
        return 0;
    }

    internal static int jfh(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // Same 64-bit overflow check as isk.
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num > 4294967295L)
        {
            return unchecked((int)0x80070216);
        }
        *puResult = (uint)num;
        return 0;
    }

    internal static bool jfm(PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* x)
    {
        // The native object's first field holds a GCHandle to its managed Strategy; the cast
        // throws if the target is of another type.
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)x));
        return ((PortfolioManagerAdapter.portfolio.Strategy)gCHandle.Target).IsEditMode();
    }

    internal static int jfs(PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* _this, ulong* _Begin, ulong* _End, int _change_t)
    {
        // Each packed 64-bit cell value is turned into a GridRC, and the two cells then form the
        // range passed with the change notification.
        PMAdapterInterface.GridRC end = new PMAdapterInterface.GridRC(*_End);
        PMAdapterInterface.GridRC begin = new PMAdapterInterface.GridRC(*_Begin);
        PMAdapterInterface.GridRange range = new PMAdapterInterface.GridRange(begin, end);
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_this));
        ((PortfolioManagerAdapter.portfolio.Strategy)gCHandle.Target).on_grid_change(range, iuu(_change_t));
        // The notification always reports success to native code.
        return 0;
    }

    internal static int jft(PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* _this, short _force)
    {
        // Only -1 (VARIANT_TRUE) counts as a forced change; any other value, including 1, is taken
        // as false.
        byte b = ((byte)((_force == -1) ? 1 : 0));
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(void**)_this));
        ((PortfolioManagerAdapter.portfolio.Strategy)gCHandle.Target).on_strategy_change(b != 0);
        return 0;
    }

    internal static StrategyHandle* jfy(StrategyHandle* _r, PortfolioManagerAdapter.portfolio.Strategy _obj)
    {
        // As in ivk, the handle keeps the Strategy reachable from native code until it is freed.
        System.Runtime.InteropServices.GCHandle gCHandle = System.Runtime.InteropServices.GCHandle.Alloc(_obj);
        *(void**)_r = System.Runtime.InteropServices.GCHandle.ToIntPtr(gCHandle).ToPointer();
        return _r;
    }
}
