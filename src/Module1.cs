/*
 * Unsafe helpers that let managed code work with native memory layouts: COM interface-pointer
 * slots, BSTRs, last-error saving, overflow-checked unsigned arithmetic, and container iterators
 * and nodes. Many helpers treat their argument as a block whose first eight bytes hold a pointer.
 * Has* and Is*Null test that pointer, Get*Ptr returns it unchecked, Get* returns it but raises
 * E_POINTER through _com_issue_error when it is zero, and SetNull and Detach overwrite it.
 * CreateInstance and QueryInterface clear a slot before filling it. The iterator helpers find a
 * value 24 bytes past the pointer an iterator holds. The only shared state written here is the
 * field dcg, set by InitializeGlobalValue.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    #region Methods

    /// <summary>
    /// Copies the thread's current last-error code into the first four bytes of error and returns
    /// error, so the call can be chained. Pair it with RestoreLastError: capture before a call that
    /// may overwrite the code, restore afterwards, so the value the caller saw earlier survives.
    /// </summary>
    internal static unsafe BugSlayerUtil.SaveLastError* SaveLastErrorCtor(BugSlayerUtil.SaveLastError* error)
    {
        *(int*)error = (int)GetLastError();
        return error;
    }

    /// <summary>
    /// Hands the four bytes saved by SaveLastErrorCtor back to SetLastError, reinterpreted as
    /// unsigned. It reads only error, so it must come after SaveLastErrorCtor has filled that
    /// block.
    /// </summary>
    internal static unsafe void RestoreLastError(BugSlayerUtil.SaveLastError* error)
    {
        SetLastError((uint)(*(int*)error));
    }

    /// <summary>
    /// Neither noLock nor the guard is touched; the guard pointer comes back unchanged, so no
    /// locking happens here.
    /// </summary>
    internal static unsafe BugSlayerUtil.NoLock.Guard* AcquireGuard(BugSlayerUtil.NoLock* noLock, BugSlayerUtil.NoLock.Guard* guard)
    {
        return guard;
    }

    /// <summary>
    /// Returns the stored interface pointer with no null check, unlike the Get* helpers that raise
    /// an error on zero; a zero slot gives a null result.
    /// </summary>
    internal static unsafe ITS_BugSlayerUtil.IBugSlayer* GetBugSlayerPtr(IBugSlayerPtr* pointer)
    {
        return (ITS_BugSlayerUtil.IBugSlayer*)(*(long*)pointer);
    }

    internal static unsafe void FakeBuilderManagerDtor(BugSlayerUtil.FakeBuilderManager* manager)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasBugSlayer(IBugSlayerPtr* pointer)
    {
        // True exactly when the first eight bytes of the slot are non-zero.
        return *(long*)pointer != 0L;
    }

    /// <summary>
    /// Hands the stored pointer to the caller and zeroes the slot. After this, HasBugSlayer on the
    /// same slot returns false. Nothing is called on the object, so the reference the slot held now
    /// belongs to the caller.
    /// </summary>
    internal static unsafe ITS_BugSlayerUtil.IBugSlayer* DetachBugSlayer(IBugSlayerPtr* pointer)
    {
        var raw = *(long*)pointer;
        *(long*)pointer = 0L;
        return (ITS_BugSlayerUtil.IBugSlayer*)raw;
    }

    /// <summary>
    /// Stores the client pointer in the first eight bytes of result and returns result. No other
    /// field of result is written.
    /// </summary>
    internal static unsafe BugSlayerUtil.ProcessResult* ProcessResultCtor(BugSlayerUtil.ProcessResult* result, BugSlayerUtil.BugSlayerClient* pBugSlayer_)
    {
        *(long*)result = (long)pBugSlayer_;
        return result;
    }

    /// <summary>
    /// Reads the slot as an unsigned 64-bit value and raises E_POINTER (0x80004003) through
    /// _com_issue_error when it is zero. The returned pointer is only reached when the slot is
    /// non-zero. All the other checked Get* accessors in this class use the same test.
    /// </summary>
    internal static unsafe ITS_Portfolio.IPortfolioExecuter* GetPortfolioExecuter(IPortfolioExecuterPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_Portfolio.IPortfolioExecuter*)raw;
    }

    /// <summary>
    /// Only zeroes the first eight bytes. nullValue is never read, so any argument gives the same
    /// result, and nothing is called on the pointer the slot held before.
    /// </summary>
    internal static unsafe IUnknownPtr* SetNull(IUnknownPtr* pointer, void* nullValue)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ITS_Portfolio.IPortfolioResolveResults* GetResolveResults(IPortfolioResolveResultsPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_Portfolio.IPortfolioResolveResults*)raw;
    }

    internal static unsafe ITS_Optimization.IOptimizer* GetOptimizer(IOptimizerPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_Optimization.IOptimizer*)raw;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasOptimizer(IOptimizerPtr* pointer)
    {
        // Same non-zero test as HasBugSlayer, applied to an optimizer slot; use it before
        // GetOptimizer to avoid the E_POINTER error that GetOptimizer raises on an empty slot.
        return *(long*)pointer != 0L;
    }

    internal static unsafe ITS_PortfolioStrategy.IStrategyResolver* GetStrategyResolver(IStrategyResolverPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioStrategy.IStrategyResolver*)raw;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasStrategyResolver(IStrategyResolverPtr* pointer)
    {
        return *(long*)pointer != 0L;
    }

    /// <summary>
    /// Clears the slot, then creates the COM object through CoCreateInstance. A failing HRESULT
    /// raises a COM error, except E_NOINTERFACE (0x80004002). In that case the call returns
    /// normally and the slot may still be null. The other CreateInstance overloads and
    /// QueryInterface follow the same pattern.
    /// </summary>
    internal static unsafe IOptimizationResultsHelperPtr* CreateInstance(IOptimizationResultsHelperPtr* pointer, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(long*)pointer = 0L;
        // The slot was zeroed on the line above, so if the call fails without writing it, the slot
        // stays null rather than keeping an older pointer.
        var hr = CoCreateInstance(pointer, clsid, pOuter, dwClsContext);
        if (hr < 0 && hr != unchecked((int)0x80004002))
            _com_issue_error(hr);
        return pointer;
    }

    internal static unsafe ITS_OptimizationReport.IOptimizationResultsHelper* GetResultsHelperPtr(IOptimizationResultsHelperPtr* pointer)
    {
        // Unchecked counterpart of GetResultsHelper: returns whatever the slot holds, null
        // included, and never raises an error.
        return (ITS_OptimizationReport.IOptimizationResultsHelper*)(*(long*)pointer);
    }

    internal static unsafe ITS_OptimizationReport.IOptimizationResultsHelper* GetResultsHelper(IOptimizationResultsHelperPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_OptimizationReport.IOptimizationResultsHelper*)raw;
    }

    internal static unsafe ITS_PortfolioStrategy.IStrategyCustoms* GetStrategyCustoms(IStrategyCustomsPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioStrategy.IStrategyCustoms*)raw;
    }

    internal static unsafe ITS_PortfolioStrategy.IStrategyManager* GetStrategyManager(IStrategyManagerPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioStrategy.IStrategyManager*)raw;
    }

    /// <summary>
    /// Same clearing as the two-argument overload, without the unused second parameter.
    /// </summary>
    internal static unsafe IUnknownPtr* SetNull(IUnknownPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ITS_PortfolioStrategy.IStrategyObject* GetStrategyObject(IStrategyObjectPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioStrategy.IStrategyObject*)raw;
    }

    internal static unsafe ITS_MCDataStorage.IStrategyProperties* GetStrategyProperties(IStrategyPropertiesPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_MCDataStorage.IStrategyProperties*)raw;
    }

    internal static unsafe int UIntAdd1(uint uAugend, uint uAddend, uint* puResult)
    {
        // Relies on unsigned wraparound in an unchecked context: the sum can only be smaller than
        // an operand if it wrapped. Example: 0xFFFFFFFF + 2 wraps to 1, and 1 < 2, so the overflow
        // code 0x80070216 comes back and *puResult is left untouched. On success the sum is
        // written and 0 (S_OK) is returned.
        var sum = uAugend + uAddend;
        if (sum < uAddend)
            return unchecked((int)0x80070216);
        *puResult = sum;
        return 0;
    }

    internal static unsafe int UIntMult1(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // Widening to 64 bits before multiplying means the product cannot wrap. Example: 0x10000 ×
        // 0x10000 = 0x100000000, which exceeds uint.MaxValue, so 0x80070216 is returned and
        // *puResult is not written. 0xFFFF × 0x10001 = 0xFFFFFFFF fits exactly and succeeds.
        var product = (ulong)uMultiplicand * uMultiplier;
        if (product <= uint.MaxValue)
        {
            *puResult = (uint)product;
            return 0;
        }
        return unchecked((int)0x80070216);
    }

    internal static unsafe string BstrToString(char* _str)
    {
        // A null BSTR becomes an empty string rather than null, so callers never need a null check
        // on the result.
        if (_str == null)
            return string.Empty;
        // PtrToStringBSTR takes the length from the BSTR's length prefix instead of scanning for a
        // terminator, so embedded zero characters are kept.
        return Marshal.PtrToStringBSTR((IntPtr)_str);
    }

    /// <summary>
    /// AttachBstr is called with zero before the address is taken, so the first eight bytes of the
    /// wrapper are read only after that call.
    /// </summary>
    internal static unsafe char** GetBstrAddress(_bstr_t* bstr)
    {
        AttachBstr(bstr, 0L);
        return (char**)(*(long*)bstr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPortfolioExecuter(IPortfolioExecuterPtr* pointer)
    {
        // True when the executer slot is non-zero; GetPortfolioExecuter raises E_POINTER in
        // exactly the case where this returns false.
        return *(long*)pointer != 0L;
    }

    internal static unsafe ITS_StudyRunner.IPLEditorCommands* GetEditorCommands(IPLEditorCommandsPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_StudyRunner.IPLEditorCommands*)raw;
    }

    internal static unsafe int UIntAdd2(uint uAugend, uint uAddend, uint* puResult)
    {
        // Identical to UIntAdd1, including leaving *puResult unchanged on overflow.
        var sum = uAugend + uAddend;
        if (sum < uAddend)
            return unchecked((int)0x80070216);
        *puResult = sum;
        return 0;
    }

    internal static unsafe int UIntMult2(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // Identical to UIntMult1.
        var product = (ulong)uMultiplicand * uMultiplier;
        if (product <= uint.MaxValue)
        {
            *puResult = (uint)product;
            return 0;
        }
        return unchecked((int)0x80070216);
    }

    internal static unsafe IFormatStrategyDlgPtr* CreateInstance(IFormatStrategyDlgPtr* pointer, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(long*)pointer = 0L;
        // Same pattern as the documented CreateInstance overload above; an E_NOINTERFACE result
        // returns normally with the slot still null, so check it before using
        // GetFormatStrategyDlg.
        var hr = CoCreateInstance(pointer, clsid, pOuter, dwClsContext);
        if (hr < 0 && hr != unchecked((int)0x80004002))
            _com_issue_error(hr);
        return pointer;
    }

    internal static unsafe IFormatStrategyDlg* GetFormatStrategyDlg(IFormatStrategyDlgPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (IFormatStrategyDlg*)raw;
    }

    internal static unsafe IAddSignalsDialogPtr* CreateInstance(IAddSignalsDialogPtr* pointer, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(long*)pointer = 0L;
        // Same create pattern; a failure other than E_NOINTERFACE goes to _com_issue_error before
        // the slot is returned.
        var hr = CoCreateInstance(pointer, clsid, pOuter, dwClsContext);
        if (hr < 0 && hr != unchecked((int)0x80004002))
            _com_issue_error(hr);
        return pointer;
    }

    internal static unsafe IAddSignalsDialog* GetAddSignalsDialog(IAddSignalsDialogPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (IAddSignalsDialog*)raw;
    }

    internal static unsafe IFormatSignalDialogPtr* CreateInstance(IFormatSignalDialogPtr* pointer, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(long*)pointer = 0L;
        var hr = CoCreateInstance(pointer, clsid, pOuter, dwClsContext);
        if (hr < 0 && hr != unchecked((int)0x80004002))
            _com_issue_error(hr);
        return pointer;
    }

    internal static unsafe IFormatSignalDialog* GetFormatSignalDialog(IFormatSignalDialogPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (IFormatSignalDialog*)raw;
    }

    internal static unsafe IPortfolioFormatSignalPageFlag* GetFormatSignalPageFlag(IPortfolioFormatSignalPageFlagPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (IPortfolioFormatSignalPageFlag*)raw;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFormatSignalDialogSet(IFormatSignalDialogPtr* pointer, int nullValue)
    {
        // Only a zero nullValue is accepted; any other value raises E_POINTER before the slot is
        // read. With zero, the result is true when the slot holds a pointer.
        if (nullValue != 0)
            _com_issue_error(unchecked((int)0x80004003));
        return *(long*)pointer != 0L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFormatSignalDialogNull(IFormatSignalDialogPtr* pointer, int nullValue)
    {
        // Mirror of IsFormatSignalDialogSet: the same check on nullValue, then true when the slot
        // is zero.
        if (nullValue != 0)
            _com_issue_error(unchecked((int)0x80004003));
        return *(long*)pointer == 0L;
    }

    /// <summary>
    /// shows the modal optimization dialog for the given executer and optimize manager
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShowOptimizeDialog(IUnknownPtr* _executer, IUnknownPtr* _opt_mngr)
    {
        // The activator receives both slots; what it does with them and how Result is set happen
        // outside this method.
        var activator = new cli_portfolio_dlg.optimize_activator(_executer, _opt_mngr);
        PortfolioCommon.ModalDlgShower.Show(activator);
        // Result is read only after Show has returned, so it reflects what the activator recorded
        // while the dialog was up.
        return activator.Result;
    }

    internal static unsafe ITS_Optimization.IOptimizeManager* GetOptimizeManager(IOptimizeManagerPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_Optimization.IOptimizeManager*)raw;
    }

    /// <summary>
    /// Clears the slot, then asks p for the interface through _QueryInterface. As with
    /// CreateInstance, E_NOINTERFACE is not raised, and the slot is then left null.
    /// </summary>
    internal static unsafe IOptimizeManagerPtr* QueryInterface(IOptimizeManagerPtr* pointer, IUnknown* p)
    {
        *(long*)pointer = 0L;
        // The slot was cleared on the previous line, so on E_NOINTERFACE the returned slot is
        // null, and a later GetOptimizeManager on it raises E_POINTER.
        var hr = _QueryInterface(pointer, p);
        if (hr < 0 && hr != unchecked((int)0x80004002))
            _com_issue_error(hr);
        return pointer;
    }

    internal static unsafe IResolveDlgPtr* SetNull(IResolveDlgPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ITS_Optimization.IResolveDlg* GetResolveDlg(IResolveDlgPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_Optimization.IResolveDlg*)raw;
    }

    internal static uint GetConversionCodePage()
    {
        // Always returns code page 3; no state or argument is consulted.
        return 3u;
    }

    internal static unsafe int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
    {
        // Forwards all four arguments to MessageBoxW unchanged and returns its result, so lpText
        // and lpCaption must be wide-character strings.
        return MessageBoxW(hWnd, lpText, lpCaption, uType);
    }

    internal static unsafe char* W2CT(char* lp)
    {
        // Returns its argument unchanged; no conversion or copy is made, so the result points at
        // the caller's own buffer.
        return lp;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocatorEquals(std.lf* left, std.lf* right)
    {
        // Returns true for any pair, and AllocatorNotEquals is its exact negation, so any two of
        // these allocator objects compare as equal.
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocatorNotEquals(std.lf* _Left, std.lf* _Right)
    {
        return false;
    }

    internal static unsafe std.lf* GetAllocator(std.le* value, std.lf* allocator)
    {
        // value is ignored; the allocator passed in is returned as is.
        return allocator;
    }

    internal static unsafe std.le* Forward(std.le* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.le* Assign(std.le* target, std.le* _Right)
    {
        // Forwards to the two-argument StringAssign and returns its result, which lets assignments
        // be chained.
        return StringAssign(target, _Right);
    }

    internal static unsafe std.le* AssignRange(std.le* target, std.le* _Right)
    {
        // Passes start 0 and count ulong.MaxValue to the four-argument StringAssign;
        // AssignSubstring below does exactly the same.
        return StringAssign(target, _Right, 0ul, ulong.MaxValue);
    }

    internal static unsafe std.le* AssignSubstring(std.le* target, std.le* _Right)
    {
        return StringAssign(target, _Right, 0ul, ulong.MaxValue);
    }

    internal static unsafe int UIntAdd3(uint uAugend, uint uAddend, uint* puResult)
    {
        var sum = uAugend + uAddend;
        if (sum < uAddend)
            return unchecked((int)0x80070216);
        *puResult = sum;
        return 0;
    }

    internal static unsafe int UIntMult3(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        var product = (ulong)uMultiplicand * uMultiplier;
        if (product <= uint.MaxValue)
        {
            *puResult = (uint)product;
            return 0;
        }
        return unchecked((int)0x80070216);
    }

    internal static unsafe ImcCustomResolutionsPtr* SetNull(ImcCustomResolutionsPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ITS_mcdam.ImcCustomResolutions* GetCustomResolutions(ImcCustomResolutionsPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_mcdam.ImcCustomResolutions*)raw;
    }

    internal static unsafe ImcUniversalParserPtr* SetNull(ImcUniversalParserPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ImcUniversalParser* GetUniversalParser(ImcUniversalParserPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ImcUniversalParser*)raw;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasUniversalParser(ImcUniversalParserPtr* pointer)
    {
        return *(long*)pointer != 0L;
    }

    /// <summary>
    /// Stores the position FindNode returns into the first eight bytes of result and returns
    /// result, so the call can be chained.
    /// </summary>
    internal static unsafe std.kh* Find(std.kf* map, std.kh* result, int* _Keyval)
    {
        *(long*)result = FindNode(map, _Keyval);
        return result;
    }

    internal static unsafe std.km* AllocatorCtor(std.km* allocator)
    {
        return allocator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Less(std.ra* comparer, int* _Left, int* _Right)
    {
        // Strict less-than on the dereferenced keys; the comparer argument is unused. Equal keys
        // give false in both orders, which is how equality is told apart when keys are ordered
        // this way.
        return *_Left < *_Right;
    }

    internal static unsafe std.kk* IteratorValue(std.kh* iterator)
    {
        // Reads the pointer stored in the first eight bytes of the iterator and returns the
        // address 24 bytes past it. Example: a stored pointer of 0x1000 gives a value at 0x1018.
        // There is no null check, so a zero iterator yields address 24.
        return (std.kk*)(*(long*)iterator + 24L);
    }

    [SpecialName]
    internal static unsafe std.km* AllocatorAssign(std.km* allocator, std.km* other)
    {
        return allocator;
    }

    internal static unsafe std.kk* IteratorValue(std.kd* iterator)
    {
        return (std.kk*)(*(long*)iterator + 24L);
    }

    internal static unsafe std.kj* ContainerValueCtor(std.kj* container, std.ra* _Parg, std.km* _Al)
    {
        return container;
    }

    internal static unsafe std.rj* ComparerCtor(std.rj* comparer, std.ra _Parg)
    {
        return comparer;
    }

    /// <summary>
    /// The value is first made into a node by BuyNode. The node is then linked near the hint _Where
    /// by InsertAt, and the resulting position is written into result.
    /// </summary>
    internal static unsafe std.kh* InsertHint(std.kf* map, std.kh* result, std.kd _Where, std.re* _Val)
    {
        InsertAt(map, result, _Where, BuyNode((std.kg*)map, _Val));
        return result;
    }

    internal static unsafe std.kh* InsertHint(std.kf* map, std.kh* result, std.kd _Where, std.kk* _Val)
    {
        // Same as the overload above; the type of _Val selects which BuyNode overload builds the
        // node.
        InsertAt(map, result, _Where, BuyNode((std.kg*)map, _Val));
        return result;
    }

    internal static unsafe int* GetKey(std.kk* _Val)
    {
        // The key is taken to sit at offset 0 of the value, so the same address is simply retyped.
        return (int*)_Val;
    }

    internal static unsafe PortfolioManagerAdapter.SResolutionRange* Forward(PortfolioManagerAdapter.SResolutionRange* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ki* AllocatorCtor(std.ki* allocator, std.km* other)
    {
        return allocator;
    }

    internal static unsafe std.kd* SetNull(std.kd* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }

    internal static unsafe std.kd* IteratorCtor(std.kd* iterator)
    {
        // Base initialisation is the only step; the iterator's first eight bytes are set by
        // IteratorBaseCtor, not here.
        IteratorBaseCtor((std.kl*)iterator);
        return iterator;
    }

    internal static unsafe ulong MaxSize(std.kf* map)
    {
        // Fixed limit, not derived from map, equal to 2^60 − 1 (ulong.MaxValue / 16, rounded
        // down); the allocator overload below returns the same value.
        return 1152921504606846975ul;
    }

    internal static unsafe std.kh* IteratorCtor(std.kh* iterator)
    {
        IteratorBaseCtor((std.kl*)iterator);
        return iterator;
    }

    internal static unsafe std.kl* SetNull(std.kl* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }

    internal static unsafe ulong MaxSize(std.km* allocator)
    {
        return 1152921504606846975ul;
    }

    internal static unsafe std.re* Forward(std.re* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.kk* Forward(std.kk* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.kh* Forward(std.kh* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.kh* Move(std.kh* _Arg)
    {
        // Returns the same pointer; nothing is copied or cleared in the source.
        return _Arg;
    }

    internal static unsafe int* Forward(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe PortfolioManagerAdapter.SResolutionRange* Move(PortfolioManagerAdapter.SResolutionRange* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* Move(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int UIntAdd4(uint uAugend, uint uAddend, uint* puResult)
    {
        var sum = uAugend + uAddend;
        if (sum < uAddend)
            return unchecked((int)0x80070216);
        *puResult = sum;
        return 0;
    }

    internal static unsafe int UIntMult4(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        var product = (ulong)uMultiplicand * uMultiplier;
        if (product <= uint.MaxValue)
        {
            *puResult = (uint)product;
            return 0;
        }
        return unchecked((int)0x80070216);
    }

    internal static unsafe ISelectedSymbolListPtr* SetNull(ISelectedSymbolListPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ISelectedSymbolListPtr* CreateInstance(ISelectedSymbolListPtr* pointer, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(long*)pointer = 0L;
        var hr = CoCreateInstance(pointer, clsid, pOuter, dwClsContext);
        if (hr < 0 && hr != unchecked((int)0x80004002))
            _com_issue_error(hr);
        return pointer;
    }

    internal static unsafe ISelectedSymbolList* GetSelectedSymbolListPtr(ISelectedSymbolListPtr* pointer)
    {
        return (ISelectedSymbolList*)(*(long*)pointer);
    }

    internal static unsafe ISelectedSymbolList* GetSelectedSymbolList(ISelectedSymbolListPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ISelectedSymbolList*)raw;
    }

    internal static unsafe ISelectSymbolDialogPtr* SetNull(ISelectSymbolDialogPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ISelectSymbolDialog* GetSelectSymbolDialogPtr(ISelectSymbolDialogPtr* pointer)
    {
        return (ISelectSymbolDialog*)(*(long*)pointer);
    }

    internal static unsafe ISelectSymbolDialog* GetSelectSymbolDialog(ISelectSymbolDialogPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ISelectSymbolDialog*)raw;
    }

    internal static unsafe ITS_PortfolioSymbols.PDM_SymbolInfo* ToPdmSymbolInfo(portfolio.data_manager.SPDM_SymbolInfo* info)
    {
        // The block is reinterpreted as PDM_SymbolInfo without any copy, passed to ifl, and the
        // same address is returned. DestroySymbolInfo and ReleaseSymbolInfo make the same ifl call
        // but return nothing.
        ifl((ITS_PortfolioSymbols.PDM_SymbolInfo*)info);
        return (ITS_PortfolioSymbols.PDM_SymbolInfo*)info;
    }

    internal static unsafe int UIntAdd5(uint uAugend, uint uAddend, uint* puResult)
    {
        // Identical to UIntAdd1.
        var sum = uAugend + uAddend;
        if (sum < uAddend)
            return unchecked((int)0x80070216);
        *puResult = sum;
        return 0;
    }

    internal static unsafe int UIntMult5(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // Identical to UIntMult1.
        var product = (ulong)uMultiplicand * uMultiplier;
        if (product <= uint.MaxValue)
        {
            *puResult = (uint)product;
            return 0;
        }
        return unchecked((int)0x80070216);
    }

    internal static unsafe void DestroySymbolInfo(portfolio.data_manager.SPDM_SymbolInfo* info)
    {
        ifl((ITS_PortfolioSymbols.PDM_SymbolInfo*)info);
    }

    internal static unsafe void ReleaseSymbolInfo(portfolio.data_manager.SPDM_SymbolInfo* info)
    {
        ifl((ITS_PortfolioSymbols.PDM_SymbolInfo*)info);
    }

    internal static unsafe void DestroyLoadArchive(mcstg_helpers.CMCStgLoadArhive* archive)
    {
        // Runs the base-class teardown on the archive through a pointer cast; no other cleanup is
        // done here.
        LoadArchiveBaseDtor((mcstg_helpers.serialization.LoadArchiveBase*)archive);
    }

    internal static void InitializeGlobalValue()
    {
        // Stores seven less than kar()'s result in the shared field dcg. It must run before any
        // code that reads dcg expects this value.
        dcg = kar() - 7u;
    }

    internal static unsafe IMCContextPtr* SetNull(IMCContextPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ITS_tsServer.ItsServer* GetServer(ItsServerPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_tsServer.ItsServer*)raw;
    }

    internal static unsafe ITS_Portfolio.IPortfolioATExecuter* GetATExecuter(IPortfolioATExecuterPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_Portfolio.IPortfolioATExecuter*)raw;
    }

    internal static unsafe ITS_PortfolioStrategy.IStrategyResults* GetStrategyResultsPtr(IStrategyResultsPtr* pointer)
    {
        return (ITS_PortfolioStrategy.IStrategyResults*)(*(long*)pointer);
    }

    internal static unsafe ITS_PortfolioStrategy.IStrategyResults* GetStrategyResults(IStrategyResultsPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioStrategy.IStrategyResults*)raw;
    }

    internal static unsafe IMemoryStgPtr* SetNull(IMemoryStgPtr* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe ITS_MCStg.IMemoryStg* GetMemoryStg(IMemoryStgPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_MCStg.IMemoryStg*)raw;
    }

    internal static unsafe ITS_PortfolioSymbols.ISymbolsProperties* GetSymbolsProperties(ISymbolsPropertiesPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioSymbols.ISymbolsProperties*)raw;
    }

    internal static unsafe ITS_PortfolioStrategy.IPortfolioProperties* GetPortfolioProperties(IPortfolioPropertiesPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioStrategy.IPortfolioProperties*)raw;
    }

    internal static unsafe ITS_Portfolio.IPortfolioLoadingDataControl* GetLoadingDataControl(IPortfolioLoadingDataControlPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_Portfolio.IPortfolioLoadingDataControl*)raw;
    }

    internal static unsafe ITS_StudyRunner.IPortfolioRTStrategy* GetRTStrategyPtr(IPortfolioRTStrategyPtr* pointer)
    {
        // Unchecked accessor: a zero slot comes back as a null pointer. GetRTStrategy below is the
        // checked form.
        return (ITS_StudyRunner.IPortfolioRTStrategy*)(*(long*)pointer);
    }

    internal static unsafe ITS_StudyRunner.IPortfolioRTStrategy* GetRTStrategy(IPortfolioRTStrategyPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_StudyRunner.IPortfolioRTStrategy*)raw;
    }

    internal static unsafe ATL.se* SetNull(ATL.se* pointer)
    {
        *(long*)pointer = 0L;
        return pointer;
    }

    internal static unsafe AUServer.IAUClient* GetAUClient(ATL.sp* pointer)
    {
        // Reads the stored pointer without a null check; GetAUClientNoAddRef reads the same eight
        // bytes and only the return type differs.
        return (AUServer.IAUClient*)(*(long*)pointer);
    }

    internal static unsafe ATL.sq* GetAUClientNoAddRef(ATL.sp* pointer)
    {
        return (ATL.sq*)(*(long*)pointer);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAUClientNull(ATL.sp* pointer)
    {
        // True when the first eight bytes are zero, the opposite of the Has* helpers.
        return *(long*)pointer == 0L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorNotEquals(std.sa* iterator, std.sa* _Right)
    {
        // Iterators compare by the pointer in their first eight bytes only; IteratorEquals below
        // is the exact negation.
        return *(long*)iterator != *(long*)_Right;
    }

    internal static unsafe std.sx* IteratorValue(std.sw* iterator)
    {
        return (std.sx*)(*(long*)iterator + 24L);
    }

    internal static unsafe IMCContainerSharedPtr* CreateInstance(IMCContainerSharedPtr* pointer, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
        *(long*)pointer = 0L;
        var hr = CoCreateInstance(pointer, clsid, pOuter, dwClsContext);
        if (hr < 0 && hr != unchecked((int)0x80004002))
            _com_issue_error(hr);
        return pointer;
    }

    internal static unsafe MCShared.IMCContainerShared* GetContainerShared(IMCContainerSharedPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (MCShared.IMCContainerShared*)raw;
    }

    internal static unsafe MCShared.IMCContainerShared* DereferenceContainerShared(IMCContainerSharedPtr* pointer)
    {
        // Same body as GetContainerShared: raises E_POINTER on an empty slot, otherwise returns
        // the stored pointer.
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (MCShared.IMCContainerShared*)raw;
    }

    internal static unsafe std.sv* Find(std.su* map, std.sv* result, uint* _Keyval)
    {
        *(long*)result = FindNode(map, _Keyval);
        return result;
    }

    internal static unsafe std.tc* AllocatorCtor(std.tc* allocator)
    {
        return allocator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(std.sa* iterator, std.sa* _Right)
    {
        return *(long*)iterator == *(long*)_Right;
    }

    internal static unsafe std.sx* IteratorArrow(std.sw* iterator)
    {
        // Same computation as IteratorValue for this iterator type: the address 24 bytes past the
        // stored pointer.
        return (std.sx*)(*(long*)iterator + 24L);
    }

    internal static unsafe std.tg._Node* GetNode(std.sw* iterator)
    {
        // Returns the pointer held in the first eight bytes, typed as a node; the +24 value
        // helpers add their offset to this same pointer.
        return (std.tg._Node*)(*(long*)iterator);
    }

    internal static unsafe std.sv* IteratorCtor(std.sv* iterator, std.tg._Node* _Pnode, std.tf* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    internal static unsafe std.sx* IteratorValue(std.sv* iterator)
    {
        return (std.sx*)(*(long*)iterator + 24L);
    }

    [SpecialName]
    internal static unsafe std.tc* AllocatorAssign(std.tc* allocator, std.tc* other)
    {
        return allocator;
    }

    internal static unsafe void Deallocate(std.tj* allocator, std.tg._Node* _Ptr, ulong count)
    {
        // Frees the node with delete; count is ignored, so this frees a single node however large
        // count is.
        delete((void*)_Ptr);
    }

    internal static unsafe std.sa* IteratorCtor(std.sa* iterator, std.tg._Node* _Pnode, std.tf* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    internal static unsafe std.sx* IteratorValue(std.sa* iterator)
    {
        return (std.sx*)(*(long*)iterator + 24L);
    }

    internal static unsafe std.tg._Node** NextNodeAddress(std.tg._Node* _Pnode)
    {
        // The node's own address, retyped so that its first eight bytes can be read or written as
        // a node pointer.
        return (std.tg._Node**)_Pnode;
    }

    internal static unsafe std.tg* ContainerValueCtor(std.tg* container, std.bf* _Parg, std.tc* _Al)
    {
        return container;
    }

    internal static unsafe std.sw* IteratorCtor(std.sw* iterator, std.tg._Node* _Pnode, std.tf* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    internal static unsafe std.tn* ComparerCtor(std.tn* comparer, std.bf _Parg)
    {
        return comparer;
    }

    internal static unsafe std.sa* IteratorCtor(std.sa* iterator)
    {
        // The iterator is retyped to std.sw so the shared base initialisation can run on it.
        IteratorBaseCtor((std.sw*)iterator);
        return iterator;
    }

    internal static unsafe std.sv* InsertHint(std.su* map, std.sv* result, std.sa _Where, std.sx* _Val)
    {
        // The map pointer is retyped to std.tf for BuyNode; the new node is then linked near
        // _Where and its position written into result, as in the int-keyed InsertHint.
        InsertAt(map, result, _Where, BuyNode((std.tf*)map, _Val));
        return result;
    }

    internal static unsafe uint* GetKey(std.sx* _Val)
    {
        // Like the int-keyed GetKey, the key sits at offset 0 of the value.
        return (uint*)_Val;
    }

    internal static unsafe std.sx* Forward(std.sx* _Val)
    {
        return _Val;
    }

    internal static unsafe void DestroyValue(std.tc* _Alval, std.sx* _Pdest)
    {
    }

    internal static unsafe std.tj* AllocatorCtor(std.tj* allocator, std.tc* other)
    {
        return allocator;
    }

    internal static unsafe int LoadArchiveCall(mcstg_helpers.serialization.LoadArchiveBase* archive, _bstr_t* _data, _bstr_t* _PropName)
    {
        // The archive is retyped to CMCStgLoadArhive before LoadProperty runs, so it must actually
        // be that type; the return value of LoadProperty is passed back unchanged.
        return LoadProperty((mcstg_helpers.CMCStgLoadArhive*)archive, _data, _PropName);
    }

    internal static unsafe void Destroy(std.tc* allocator, std.sx* _Ptr)
    {
    }

    internal static unsafe sbyte* GetPointer(std.tx* vector)
    {
        // Reads the first eight bytes of the vector as its data pointer; Begin below copies the
        // same eight bytes into an iterator.
        return (sbyte*)(*(long*)vector);
    }

    internal static unsafe ITS_MCStg.IMCContext* GetContext(IMCContextPtr* pointer)
    {
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_MCStg.IMCContext*)raw;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasContext(IMCContextPtr* pointer)
    {
        // True when the context slot is non-zero; GetContext above raises E_POINTER in the
        // opposite case.
        return *(long*)pointer != 0L;
    }

    internal static unsafe std.sa* SetNull(std.sa* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }

    internal static unsafe std.sa* IteratorInit(std.sa* iterator)
    {
        IteratorBaseInit((std.sw*)iterator);
        return iterator;
    }

    internal static unsafe std.tz* Begin(std.tx* vector, std.tz* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    internal static unsafe void ReleaseAllocator(std.ua* allocator)
    {
    }

    internal static unsafe sbyte* GetPointer(std.tz* iterator)
    {
        return (sbyte*)(*(long*)iterator);
    }

    internal static unsafe ulong MaxSize(std.su* map)
    {
        // Fixed limit equal to 2^61 − 1 (ulong.MaxValue / 8, rounded down); the std.tc allocator
        // overload returns the same value.
        return 2305843009213693951ul;
    }

    internal static unsafe std.sw* SetNull(std.sw* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }

    internal static unsafe std.sv* IteratorInit(std.sv* iterator)
    {
        IteratorBaseInit((std.sw*)iterator);
        return iterator;
    }

    internal static unsafe ulong MaxSize(std.tx* vector)
    {
        // No limit below the largest unsigned 64-bit value is reported for this vector type.
        return ulong.MaxValue;
    }

    internal static unsafe void DestroyRange(std.tx* vector, sbyte* _First, sbyte* _Last)
    {
    }

    internal static unsafe void OrphanRange(std.tx* vector, sbyte* first, sbyte* last)
    {
    }

    internal static unsafe std.tz* IteratorCtor(std.tz* iterator, sbyte* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)iterator = (long)_Parg;
        return iterator;
    }

    internal static unsafe std.tz* Advance(std.tz* iterator, long _Off)
    {
        *(long*)iterator = *(long*)iterator + _Off;
        return iterator;
    }

    internal static unsafe sbyte* GetPointer(std.sb* iterator)
    {
        return (sbyte*)(*(long*)iterator);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorNotEquals(std.sb* iterator, std.sb* _Right)
    {
        return *(long*)iterator != *(long*)_Right;
    }

    internal static unsafe ulong MaxSize(std.tc* allocator)
    {
        return 2305843009213693951ul;
    }

    internal static unsafe std.sb* IteratorCtor(std.sb* iterator, sbyte* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)iterator = (long)_Parg;
        return iterator;
    }

    internal static unsafe std.sb* Advance(std.sb* iterator, long _Off)
    {
        *(long*)iterator = *(long*)iterator + _Off;
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(std.sb* iterator, std.sb* _Right)
    {
        // Equality is decided only by the stored pointer, so two iterators over the same address
        // compare equal.
        return *(long*)iterator == *(long*)_Right;
    }

    internal static unsafe void CheckCompatible(std.sb* iterator, std.sb* other)
    {
    }

    internal static unsafe std.sx* Move(std.sx* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void Destroy(std.sx* _Ptr)
    {
    }

    internal static unsafe sbyte* Forward(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* Move(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe void DestroyRange(sbyte* _First, sbyte* _Last, std.ub* _Al)
    {
    }

    internal static unsafe std.sv* Forward(std.sv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroySaveArchive(mcstg_helpers.CMCStgSaveArhive* archive)
    {
        // Runs the save-archive base teardown through a cast, the counterpart of
        // DestroyLoadArchive.
        SaveArchiveBaseDtor((mcstg_helpers.serialization.SaveArchiveBase*)archive);
    }

    internal static unsafe ITS_PortfolioGrid.ISymbolsGrid* GetSymbolsGrid(ISymbolsGridPtr* pointer)
    {
        // Last of the checked accessors: a zero grid slot raises E_POINTER, otherwise the stored
        // pointer is returned without any reference-count change in this method.
        var raw = (ulong)(*(long*)pointer);
        if (raw == 0ul)
            _com_issue_error(unchecked((int)0x80004003));
        return (ITS_PortfolioGrid.ISymbolsGrid*)raw;
    }

    #endregion
}
