// Stands in for the Windows SDK, the C++ runtime (std, ATL, boost, the comutil/_com_ptr_t holders)
// and the host's COM interface declarations that the adapter's native code was compiled against:
// opaque declarations only.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)] public struct _bstr_t { }
/// <summary>
/// This stub is an empty 8-byte struct with no fields, unlike the Windows GUID, which is 16 bytes:
/// a 32-bit Data1, two 16-bit fields and an 8-byte Data4 array.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct _GUID { }
/// <summary>
/// This stub is 8 bytes with no fields, while the Windows RTL_CRITICAL_SECTION on 64-bit is 40
/// bytes (a debug-info pointer, lock and recursion counts, the owning thread, a semaphore handle
/// and a spin count). Any layout built from this stub is therefore smaller than the real one.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct _RTL_CRITICAL_SECTION { }
/// <summary>
/// In comutil, _variant_t derives from VARIANT, which is 24 bytes on 64-bit Windows and 16 on
/// 32-bit, not the 8 declared here. The tagVARIANT stub below and ATL's CComVariant stub are short
/// by the same amount.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct _variant_t { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IInputHelperPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IUnknownPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioExecuterPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioResolveResultsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct bv { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CStoragesFactory { }
/// <summary>
/// With STRICT defined, the Windows headers declare HINSTANCE__, HKEY__, HRSRC__ and HWND__ each as
/// a struct holding one int, which is 4 bytes. These stubs are instead 8 bytes with no field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HKEY__ { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HRSRC__ { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IOptimizerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IConnectionPoint { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IConnectionPointContainer { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioFormatSignalPageFlag { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IRegistrarBase { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ISignalHelper { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITypeInfo { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITypeInfo2 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ISelectSymbolDialogPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ISelectedSymbolListPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IBugSlayerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyResolverPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IOptimizationResultsHelperPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyCustomsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyManagerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyObjectPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyPropertiesPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPLEditorCommandsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IFormatStrategyDlgPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IAddSignalsDialogPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IFormatSignalDialogPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioFormatSignalPageFlagPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IOptimizeManagerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IResolveDlgPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ImcCustomResolutionsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ImcUniversalParserPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ISymbolsGridPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioRTStrategyPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyResultsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCContextPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ItsServerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioATExecuterPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct StrategyHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMemoryStgPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ISymbolsPropertiesPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioPropertiesPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioLoadingDataControlPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCContainerSharedPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCStoragePtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCPersistPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioManagerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ISignalHelperPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IGridManagerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITradingServerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct PortfolioManagerHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyEventsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IConnectionPointContainerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct EnvironmentHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IConnectionPointPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCBrokerPtr { }

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ATLSTRINGRESOURCEIMAGE { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CAtlException { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CAtlModule { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CAtlReleaseManagedClassFactories { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComBSTR { }
    /// <summary>
    /// ATL's CComCriticalSection wraps a CRITICAL_SECTION, which is 40 bytes on 64-bit rather than
    /// the 8 here. This stub also declares none of its Init, Lock, Unlock or Term methods.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComCriticalSection { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComModule { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComObjectRootBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComSafeDeleteCriticalSection { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComTypeInfoHolder { [StructLayout(LayoutKind.Sequential, Size = 8)] public struct stringdispid { } }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CComVariant { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CEvent { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMutex { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CRegKey { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CRegObject { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CRegParser { [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CParseBuffer { } }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CSemaphore { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CStringData { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _ATL_MODULE70 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _ATL_OBJMAP_ENTRY30 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _ATL_REGMAP_ENTRY { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aao { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ach { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aei { [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aej { } }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aek { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ael { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aen { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aeo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct se { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sp { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct uo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct uq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ux { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct uy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct uz { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct va { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct vb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct vc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct wb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct wm { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct yd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ye { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct yf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct yg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct yh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zj { }
}
namespace ATL._ATL_SAFE_ALLOCA_IMPL
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct yc { }
}
namespace AUServer
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IAUClient { }
}
namespace BugSlayerUtil
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct BugSlayerClient { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct FakeBuilderManager { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct NoLock { [StructLayout(LayoutKind.Sequential, Size = 8)] public struct Guard { } }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ProcessResult { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SaveLastError { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SimpleBuilderManager { }
}
namespace ITS_BugSlayerUtil
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IBugSlayer { }
}
namespace ITS_MCDataStorage
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IInputHelper { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyProperties { }
}
namespace ITS_MCDataStorage.ITS_MCBroker
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCBroker { }
}
namespace ITS_MCStg
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCContext { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCPersist { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCStorage { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMemoryStg { }
}
namespace ITS_Optimization
{
}
namespace ITS_OptimizationReport
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IOptimizationResultsHelper { }
}
namespace ITS_Portfolio
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioATExecuter { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioResolveResults { }
}
namespace ITS_PortfolioGrid
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IGridManager { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ISymbolsGrid { }
}
namespace ITS_PortfolioStrategy
{
    public enum EDataChanged { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyCustoms { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyEvents { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyManager { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyObject { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyResolver { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IStrategyResults { }
    public enum ESignalState { ssOff, ssOn }
}
namespace ITS_PortfolioSymbols
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PDM_SymbolInfo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct PDM_SymbolInfoLite { }
}
namespace ITS_StudyRunner
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IPortfolioRTStrategy { }
}
namespace ITS_Trading_Server
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ITradingServer { }
}
namespace ITS_mcdam
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ImcCustomResolutions { }
}
namespace ITS_tsServer
{
}
namespace MCShared
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct IMCContainerShared { }
}
namespace boost._bi
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct vm { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct wk { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct wt { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct xb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ys { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zs { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zt { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zz { }
}
namespace boost._mfi
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct vh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ym { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct yp { }
}
namespace boost
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct afk { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct afl { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct afm { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct afn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct afo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct afp { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct escaped_list_error { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct vf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct vg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct wd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct yl { }
}
namespace boost.noncopyable_
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct noncopyable { }
}
namespace mcstg_helpers
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMCStgLoadArhive { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct CMCStgSaveArhive { }
}
namespace mcstg_helpers.serialization
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct LoadArchiveBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SaveArchiveBase { }
}
namespace portfolio.data_manager
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SPDM_SymbolInfo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct SPDM_SymbolInfoLite { }
}
namespace sink_helper.details
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct wo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zi { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zl { }
}
namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Container_base0 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public unsafe struct _Container_base12 { public void* _Myproxy; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Exception_ptr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Iterator_base12 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Scalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct abr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct agz { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ahd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aho { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ahw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct aik { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ail { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct bf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct invalid_argument { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ios_base { [StructLayout(LayoutKind.Sequential, Size = 8)] public struct failure { } }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ki { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kk { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct kl { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct km { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct le { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct lf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct locale { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct logic_error { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ra { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct range_error { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct re { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct rj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct runtime_error { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sa { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct su { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sv { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct system_error { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tg { [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Node { } }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct tz { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ua { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ub { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct uv { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct wq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct zp { }
}
