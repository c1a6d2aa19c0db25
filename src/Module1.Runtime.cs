/*
 * Bridges managed code to native COM, ATL and C++ runtime objects. Many helpers treat the first 8
 * bytes behind a native struct pointer as a single slot holding a pointer, handle or GCHandle, and
 * read, write, transfer or clear that slot directly. Strategy objects live behind GCHandles stored
 * in such slots. COM pointer accessors pass null to _com_issue_error rather than returning it.
 * Checked arithmetic and CRT wrappers turn overflow and error codes into HRESULTs or AtlThrow
 * calls. The rest covers string resource lookup, registry values, handle ownership moves, module
 * start and stop, and DllMain state queries.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeStrategyHandle(StrategyHandle* self)
    {
        // The slot holds a GCHandle stored as an integer. Freeing it lets the Strategy be
        // collected, and zeroing the slot afterwards leaves no stale handle behind. Call this once
        // per allocated handle, and do not call GetStrategyFromHandle after it.
        IntPtr ptr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(long*)self = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe PortfolioManagerAdapter.portfolio.Strategy GetStrategyFromHandle(StrategyHandle* self)
    {
        // Reads the same slot that FreeStrategyHandle clears and casts the handle's target back to
        // Strategy, so the slot must still hold a live handle.
        IntPtr ptr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptr;
        return (PortfolioManagerAdapter.portfolio.Strategy)handle.Target;
    }

    internal static unsafe ITS_MCDataStorage.ITS_MCBroker.IMCBroker* GetBrokerInterface(IMCBrokerPtr* self)
    {
        // The raw interface pointer is read from the slot. A null pointer goes to _com_issue_error
        // instead of being handed back, so callers do not test for null themselves.
        ITS_MCDataStorage.ITS_MCBroker.IMCBroker* broker = (ITS_MCDataStorage.ITS_MCBroker.IMCBroker*)(*(long*)self);
        if (broker == null)
            _com_issue_error(-2147467261);
        return broker;
    }

    /// <summary>
    /// Copies the impl pointer into the slot of ys. SelectStrategyImpl and GetStrategyImpl later
    /// read it back by reinterpreting the ys address.
    /// </summary>
    internal static unsafe boost._bi.ys* InitStrategyImplRef(boost._bi.ys* self, PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl** target)
    {
        *(long*)self = *(long*)target;
        return self;
    }

    internal static unsafe void DestroyStrategySink(PortfolioManagerAdapter.portfolio.details.zh* self)
    {
        SinkDtor((sink_helper.details.zi*)self);
    }

    internal static unsafe void DestroyStrategySink(PortfolioManagerAdapter.portfolio.details.zk* self)
    {
        SinkDtor((sink_helper.details.zl*)self);
    }

    internal static unsafe void DeleteOwnedPointer(std.zo* self)
    {
        delete((void*)*(long*)self);
    }

    internal static unsafe void DeleteOwnedPointer(std.zp* self)
    {
        delete((void*)*(long*)self);
    }

    internal static unsafe boost._bi.zc* GetOwnedPointer(std.zo* self)
    {
        return (boost._bi.zc*)(*(long*)self);
    }

    internal static unsafe boost._bi.zc* PeekOwnedPointer(std.zo* self)
    {
        return (boost._bi.zc*)(*(long*)self);
    }

    internal static unsafe boost._bi.zd* GetOwnedPointer(std.zp* self)
    {
        return (boost._bi.zd*)(*(long*)self);
    }

    internal static unsafe boost._bi.zd* PeekOwnedPointer(std.zp* self)
    {
        return (boost._bi.zd*)(*(long*)self);
    }

    internal static unsafe IUnknownPtr* CreateComPointer(IUnknownPtr* self, ATL.zg* source)
    {
        *(long*)self = 0;
        // self is cleared before the query, so a failed query leaves an empty pointer. One
        // specific failure code is accepted and also leaves it empty; every other negative HRESULT
        // goes to _com_issue_error.
        int hr = _QueryInterface(self, source);
        if (hr < 0 && hr != -2147467262)
            _com_issue_error(hr);
        return self;
    }

    internal static unsafe IUnknownPtr* CreateComPointer(IUnknownPtr* self, ATL.zj* source)
    {
        *(long*)self = 0;
        int hr = _QueryInterface(self, source);
        if (hr < 0 && hr != -2147467262)
            _com_issue_error(hr);
        return self;
    }

    /// <summary>
    /// Stores only the address of text; the characters are not copied, so text must outlive self.
    /// </summary>
    internal static unsafe boost._bi.zt* InitWideStringRef(boost._bi.zt* self, short* text)
    {
        *(long*)self = (long)text;
        return self;
    }

    internal static unsafe std.zo* InitOwnedPointer(std.zo* self, boost._bi.zc* _Ptr)
    {
        *(long*)self = (long)(void*)_Ptr;
        return self;
    }

    internal static unsafe std.zp* InitOwnedPointer(std.zp* self, boost._bi.zd* _Ptr)
    {
        *(long*)self = (long)(void*)_Ptr;
        return self;
    }

    internal static unsafe boost._bi.zx* InitWideStringRef(boost._bi.zx* self, short* text)
    {
        *(long*)self = (long)text;
        return self;
    }

    internal static unsafe boost._bi.zz* InitValueRef(boost._bi.zz* self, ulong* value)
    {
        *(long*)self = (long)value;
        return self;
    }

    /// <summary>
    /// These empty structures need no setup, so their constructors only return self.
    /// </summary>
    internal static unsafe boost.yl* InitEmpty(boost.yl* self)
    {
        return self;
    }

    internal static unsafe boost.vf* InitEmpty(boost.vf* self)
    {
        return self;
    }

    internal static unsafe boost.vg* InitEmpty(boost.vg* self)
    {
        return self;
    }

    internal static unsafe boost._mfi.ym* InitMemberFunction(boost._mfi.ym* self, int unused)
    {
        return self;
    }

    internal static unsafe boost._mfi.yp* InitMemberFunction(boost._mfi.yp* self, int unused)
    {
        return self;
    }

    /// <summary>
    /// self is not read. The address of value is reinterpreted as a pointer to the impl pointer
    /// that InitStrategyImplRef stored there.
    /// </summary>
    internal static unsafe PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl** SelectStrategyImpl(boost._bi.zs* self,
        boost._bi.ys* value)
    {
        return (PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl**)value;
    }

    internal static unsafe PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl** SelectStrategyImpl(boost._bi.zt* self,
        boost._bi.ys* value)
    {
        return (PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl**)value;
    }

    internal static unsafe PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl** GetStrategyImpl(boost._bi.ys* self)
    {
        return (PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl**)self;
    }

    internal static unsafe int CheckedAdd(uint uAugend, uint uAddend, uint* puResult)
    {
        // Unsigned addition wraps silently, and a wrapped sum is smaller than either operand, so
        // comparing it with uAddend detects overflow. For example, 4294967295 + 2 wraps to 1, and
        // because 1 < 2 the overflow code is returned and puResult is not written.
        uint num = uAugend + uAddend;
        if (num < uAddend)
            return -2147024362;
        *(int*)puResult = (int)num;
        return 0;
    }

    internal static unsafe int CheckedMultiply(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        // The product is computed in 64 bits so its exact value can be tested. For example, 65536
        // * 65536 = 4294967296, one past uint.MaxValue, so the overflow code is returned and
        // *puResult is left unchanged.
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num <= uint.MaxValue)
        {
            *puResult = (uint)num;
            return 0;
        }
        return -2147024362;
    }

    internal static unsafe boost.yl* GetEmpty(boost.yl* self)
    {
        return self;
    }

    internal static unsafe int DestroySafeArray(ATL.aao* self)
    {
        // A null array returns 0 without doing anything. Destroy runs only if unlocking succeeded,
        // and the slot is cleared only if destroy succeeded, so a failure leaves the pointer in
        // place for another attempt.
        int hr = 0;
        if (*(long*)self != 0)
        {
            hr = UnlockSafeArray(self);
            if (hr >= 0)
            {
                hr = SafeArrayDestroy(*(long*)self);
                if (hr >= 0)
                    *(long*)self = 0;
            }
        }
        return hr;
    }

    internal static unsafe ushort GetSafeArrayVarType(ATL.aao* self)
    {
        // Returns a fixed type code and does not look at the array.
        return 19;
    }

    /// <summary>
    /// Identical to CheckedAdd, as are CheckedAdd3, CheckedAdd4 and CheckedAdd5; CheckedMultiply2
    /// through CheckedMultiply5 likewise match CheckedMultiply.
    /// </summary>
    internal static unsafe int CheckedAdd2(uint uAugend, uint uAddend, uint* puResult)
    {
        uint num = uAugend + uAddend;
        if (num < uAddend)
            return -2147024362;
        *(int*)puResult = (int)num;
        return 0;
    }

    internal static unsafe int CheckedMultiply2(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num <= uint.MaxValue)
        {
            *puResult = (uint)num;
            return 0;
        }
        return -2147024362;
    }

    internal static unsafe ISignalHelper* GetSignalHelper(ISignalHelperPtr* self)
    {
        ISignalHelper* helper = (ISignalHelper*)(*(long*)self);
        if (helper == null)
            _com_issue_error(-2147467261);
        return helper;
    }

    internal static unsafe IInputHelperPtr* InitInputHelperPointer(IInputHelperPtr* self)
    {
        *(long*)self = 0;
        return self;
    }

    internal static unsafe ITS_MCDataStorage.IInputHelper* GetInputHelper(IInputHelperPtr* self)
    {
        ITS_MCDataStorage.IInputHelper* helper = (ITS_MCDataStorage.IInputHelper*)(*(long*)self);
        if (helper == null)
            _com_issue_error(-2147467261);
        return helper;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotNull(ISignalHelperPtr* self, int @null)
    {
        // The second argument must be 0. Any other value goes to _com_issue_error before the
        // stored pointer is tested.
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(long*)self != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNull(ISignalHelperPtr* self, int @null)
    {
        if (@null != 0)
            _com_issue_error(-2147467261);
        return *(long*)self == 0;
    }

    internal static unsafe int CheckedAdd3(uint uAugend, uint uAddend, uint* puResult)
    {
        uint num = uAugend + uAddend;
        if (num < uAddend)
            return -2147024362;
        *(int*)puResult = (int)num;
        return 0;
    }

    internal static unsafe int CheckedMultiply3(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num <= uint.MaxValue)
        {
            *puResult = (uint)num;
            return 0;
        }
        return -2147024362;
    }

    internal static unsafe int CheckedAdd4(uint uAugend, uint uAddend, uint* puResult)
    {
        uint num = uAugend + uAddend;
        if (num < uAddend)
            return -2147024362;
        *(int*)puResult = (int)num;
        return 0;
    }

    internal static unsafe int CheckedMultiply4(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num <= uint.MaxValue)
        {
            *puResult = (uint)num;
            return 0;
        }
        return -2147024362;
    }

    internal static unsafe int CheckedAdd5(uint uAugend, uint uAddend, uint* puResult)
    {
        uint num = uAugend + uAddend;
        if (num < uAddend)
            return -2147024362;
        *(int*)puResult = (int)num;
        return 0;
    }

    internal static unsafe int CheckedMultiply5(uint uMultiplicand, uint uMultiplier, uint* puResult)
    {
        ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
        if (num <= uint.MaxValue)
        {
            *puResult = (uint)num;
            return 0;
        }
        return -2147024362;
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
    {
        // String table entries are grouped in blocks of 16 ids, and the block id is (id >> 4) + 1
        // masked to 16 bits. For example, id 37 gives 2 + 1 = 3. AtlGetStringResourceImage then
        // locates the entry inside the block, and a missing block returns null.
        HRSRC__* result = FindResourceExW(hInstance, 6, (uint)(((id >> 4) + 1) & ushort.MaxValue), wLanguage);
        if (result == null)
            return null;
        return AtlGetStringResourceImage(hInstance, result, id);
    }

    internal static unsafe HINSTANCE__* FindStringResourceInstance(uint nID)
    {
        return AtlFindStringResourceInstance(nID, 0);
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        // Same block computation as the overload above, but it uses FindResourceW with its own
        // argument order and no language.
        HRSRC__* result = FindResourceW(hInstance, (uint)(((id >> 4) + 1) & ushort.MaxValue), 6);
        if (result == null)
            return null;
        return AtlGetStringResourceImage(hInstance, result, id);
    }

    internal static unsafe int GetStringLength(char* pszSrc, int nLength)
    {
        // Returns nLength unchanged and never reads pszSrc.
        return nLength;
    }

    internal static unsafe void CopyChars(char* pchDest, ulong nDestLen, char* pchSrc, int nChars)
    {
        // Both lengths are counted in chars and doubled to bytes because a char is 2 bytes. For
        // example, 10 chars become 20 bytes.
        memcpy_s(pchDest, nDestLen * 2UL, pchSrc, (ulong)nChars * 2UL);
    }

    internal static void ThrowOutOfMemory()
    {
        AtlThrow(-2147024882);
    }

    internal static int CheckCrtError(int nError)
    {
        // 0 and 80 are accepted silently. 12 goes to AtlThrow with the out-of-memory code, 22 and
        // 34 go first with a different code, and any other value goes first with yet another code.
        // After the switch, nError is returned unchanged.
        switch (nError)
        {
            case 0:
            case 80:
                break;
            case 12:
                AtlThrow(-2147024882);
                break;
            case 22:
            case 34:
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
            default:
                AtlThrow(-2147467259);
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
        }
        return nError;
    }

    internal static unsafe void CopyWideChars(char* _S1, ulong _N1, char* _S2, ulong _N)
    {
        // The result of wmemcpy_s is mapped to AtlThrow exactly as in CheckCrtError, but it is not
        // returned.
        int num = wmemcpy_s(_S1, _N1, _S2, _N);
        switch (num)
        {
            case 0:
            case 80:
                break;
            case 12:
                AtlThrow(-2147024882);
                break;
            case 22:
            case 34:
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
            default:
                AtlThrow(-2147467259);
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
        }
    }

    internal static unsafe int LoadStringResource(ATL.uo* self, uint nID)
    {
        // Returns 0 and leaves self untouched when no module holds the id.
        HINSTANCE__* hInstance = AtlFindStringResourceInstance(nID, 0);
        if (hInstance == null)
            return 0;
        return LoadStringFromInstance(self, hInstance, nID);
    }

    internal static unsafe ATL.CStringData* GetStringData(ATL.uq* self)
    {
        // The stored pointer points at the characters, and the CStringData header occupies the 24
        // bytes just before them, so the slot must never hold a pointer that did not come from
        // such a buffer.
        return (ATL.CStringData*)(*(long*)self - 24);
    }

    internal static unsafe char* wcsstr(char* _Str, char* _SubStr)
    {
        return FindWideSubstring(_Str, _SubStr);
    }

    [SpecialName]
    internal static unsafe std._Exception_ptr* CopyExceptionPtr(std._Exception_ptr* self, std._Exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(self, _Rhs);
        return self;
    }

    internal static unsafe void DestroyIterator(std._Iterator_base12* self)
    {
    }

    internal static unsafe void AdoptContainer(std._Iterator_base12* self, std._Container_base12* _Parent)
    {
        // A null parent leaves self unchanged. Otherwise, the parent's _Myproxy pointer is stored
        // in self's slot.
        if (_Parent != null)
            *(long*)self = (long)(void*)_Parent->_Myproxy;
    }

    [SpecialName]
    internal static unsafe std.abr* AssignEmpty(std.abr* self, std.abr* other)
    {
        return self;
    }

    internal static unsafe void DestroyException(std.logic_error* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    internal static unsafe void DestroyException(std.invalid_argument* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    internal static unsafe void DestroyException(std.runtime_error* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    internal static unsafe void DestroyException(std.range_error* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    [SpecialName]
    internal static unsafe std.locale* CopyLocale(std.locale* self, std.locale* _Right)
    {
        // Both locales end up sharing one pointer, and LocaleIncref raises its reference count to
        // account for the new holder.
        long num = (long)(*(long*)_Right);
        *(long*)self = num;
        LocaleIncref(num);
        return self;
    }

    internal static unsafe void DestroyException(std.system_error* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    internal static unsafe void DestroyException(std.ios_base.failure* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    /// <summary>
    /// right is not read. Assignment only sets the first byte to 1, the same state that
    /// InitBuilderManager writes.
    /// </summary>
    [SpecialName]
    internal static unsafe BugSlayerUtil.SimpleBuilderManager* AssignBuilderManager(BugSlayerUtil.SimpleBuilderManager* self, BugSlayerUtil.SimpleBuilderManager* right)
    {
        *(sbyte*)self = 1;
        return self;
    }

    internal static unsafe void InitBuilderManager(BugSlayerUtil.SimpleBuilderManager* self)
    {
        *(sbyte*)self = 1;
    }

    internal static unsafe int CheckedMultiplyInto(uint* piResult, uint iLeft, uint iRight)
    {
        // Same test as CheckedMultiply, with the result pointer as the first argument.
        ulong num = (ulong)iLeft * (ulong)iRight;
        if (num > uint.MaxValue)
            return -2147024362;
        *(int*)piResult = (int)num;
        return 0;
    }

    internal static unsafe void* AllocateTaskMemory(uint nCount, uint nSize)
    {
        // The byte count is computed in 64 bits. For example, 70000 * 70000 = 4900000000 exceeds
        // uint.MaxValue, so null is returned and CoTaskMemAlloc is never called.
        ulong num = (ulong)nCount * (ulong)nSize;
        uint cb;
        if (num <= uint.MaxValue)
            cb = (uint)num;
        else
            return null;
        return CoTaskMemAlloc(cb);
    }

    internal static unsafe void* ReallocateTaskMemory(void* pvMemory, uint nCount, uint nSize)
    {
        // Same overflow guard as AllocateTaskMemory. On overflow, null is returned and this method
        // leaves pvMemory alone.
        ulong num = (ulong)nCount * (ulong)nSize;
        uint cb;
        if (num <= uint.MaxValue)
            cb = (uint)num;
        else
            return null;
        return CoTaskMemRealloc(pvMemory, cb);
    }

    internal static unsafe void* AllocateMemory(ulong nBytes)
    {
        return malloc(nBytes);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ocscpy_s(char* dest, ulong maxSize, char* src)
    {
        // lstrlenW excludes the terminator, so num + 1 chars are copied, and both sizes are
        // doubled from chars to bytes. For example, "abc" copies 8 bytes and needs a maxSize of at
        // least 4. Returns true only when memcpy_s returns 0.
        int num = lstrlenW(src);
        return memcpy_s(dest, maxSize * 2UL, src,
            (ulong)(num + 1) * 2UL) == 0;
    }

    internal static unsafe char* T2COLE_EX(char* lp, uint unused)
    {
        // The pointer is returned as is and the second argument is ignored; this also holds for
        // OLE2CT_EX.
        return lp;
    }

    internal static unsafe char* OLE2CT_EX(char* lp, uint unused)
    {
        return lp;
    }

    internal static unsafe void RaiseNativeException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0, 0);
    }

    internal static unsafe void CopyMemoryChecked(void* _S1, ulong _S1max, void* _S2, ulong _N)
    {
        // Error results are mapped to AtlThrow the same way as in CheckCrtError.
        int num = memcpy_s(_S1, _S1max, _S2, _N);
        switch (num)
        {
            case 0:
            case 80:
                break;
            case 12:
                AtlThrow(-2147024882);
                break;
            case 22:
            case 34:
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
            default:
                AtlThrow(-2147467259);
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
        }
    }

    internal static unsafe int CopyWideStringChecked(char* _Dest, ulong _SizeInChars, char* _Source, ulong _Count)
    {
        // Maps errors like CheckCrtError and also returns the raw wcsncpy_s result.
        int result = wcsncpy_s(_Dest, _SizeInChars, _Source, _Count);
        switch (result)
        {
            case 0:
            case 80:
                break;
            case 12:
                AtlThrow(-2147024882);
                break;
            case 22:
            case 34:
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
            default:
                AtlThrow(-2147467259);
                AtlThrow(-2147024809);
                AtlThrow(-2147024882);
                break;
        }
        return result;
    }

    internal static unsafe int LockCriticalSection(ATL.CComSafeDeleteCriticalSection* self)
    {
        // EnterCriticalSection blocks until the lock is held, so this always returns 0.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)self);
        return 0;
    }

    internal static int HResultFromLastError()
    {
        uint lastError = GetLastError();
        uint result;
        // A value that is zero or negative when read as int passes through unchanged; otherwise it
        // is converted as in HResultFromWin32.
        if ((int)lastError <= 0)
            result = lastError;
        else
            result = ((lastError & ushort.MaxValue) | 2147942400);
        return (int)result;
    }

    internal static int HResultFromWin32(uint nError)
    {
        uint result;
        // A positive code keeps its low 16 bits and has a fixed high part ORed in. For example, 5
        // becomes 5 | 2147942400 = 2147942405, which reads as -2147024891 as an int.
        if ((int)nError <= 0)
            result = nError;
        else
            result = ((nError & ushort.MaxValue) | 2147942400);
        return (int)result;
    }

    internal static unsafe char* CopyBstr(ATL.CComBSTR* self)
    {
        nint num = (nint)(*(long*)self);
        if (num == 0)
            return null;
        // A null string returns null without allocating. Otherwise, the copy uses the byte length
        // from SysStringByteLen, so embedded zero chars survive.
        return SysAllocStringByteLen(*(long*)self, SysStringByteLen(num));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrNull(ATL.CComBSTR* self)
    {
        return *(long*)self == 0;
    }

    internal static unsafe int CopyVariant(ATL.CComVariant* self, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)self, pSrc);
    }

    [SpecialName]
    internal static unsafe ATL.CHandle* MoveHandle(ATL.CHandle* self, ATL.CHandle* h)
    {
        // h is cleared, so only self owns the handle afterwards. Any handle already in self is
        // overwritten rather than closed, so self should be empty.
        void* num = (void*)(*(long*)h);
        *(long*)h = 0;
        *(long*)self = (long)(void*)num;
        return self;
    }

    internal static unsafe void AttachHandle(ATL.CHandle* self, void* h)
    {
        *(long*)self = (long)h;
    }

    internal static unsafe void* DetachHandle(ATL.CHandle* self)
    {
        // The slot is cleared, and the caller now owns the returned handle.
        void* num = (void*)(*(long*)self);
        *(long*)self = 0;
        return num;
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* InitReleaseFactories(ATL.CAtlReleaseManagedClassFactories* self)
    {
        return self;
    }

    internal static unsafe void RegisterModuleCleanup()
    {
        // ModuleCleanup is registered through _atexit_m, so it runs when the process exits.
        _atexit_m(&ModuleCleanup);
    }

    internal static unsafe void TermAtlModule(ATL.CAtlModule* self)
    {
        AtlModuleTerm(self);
    }

    internal static unsafe void DestroyModule70(ATL._ATL_MODULE70* self)
    {
    }

    internal static unsafe int UpdateRegistryDynamic(ATL.CComModule* self, char* lpszRes, int bRegister,
        ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        // Returns the same failure code regardless of its arguments and does not touch the
        // registry; the uint overload behaves the same way.
        return -2147467259;
    }

    internal static unsafe int UpdateRegistryDynamic(ATL.CComModule* self, uint nResID, int bRegister,
        ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return -2147467259;
    }

    internal static unsafe int UpdateRegistryStatic(ATL.CComModule* self, char* lpszRes, int bRegister,
        ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return UpdateRegistryFromResourceS((ATL.CAtlModule*)self, lpszRes, bRegister, pMapEntries);
    }

    internal static unsafe int UpdateRegistryStatic(ATL.CComModule* self, uint nResID, int bRegister,
        ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return UpdateRegistryFromResourceS((ATL.CAtlModule*)self, nResID, bRegister, pMapEntries);
    }

    internal static unsafe int HandleDllMain(ATL.CComModule* self, HINSTANCE__* hInstance, uint dwReason, void* reserved,
        ATL._ATL_OBJMAP_ENTRY30* pObjMap, _GUID* pLibID)
    {
        if (dwReason == 1)
        {
            // When fnv is set, attach returns 0 without calling ComModuleInit.
            if (fnv)
                return 0;
            // On a failed init, ComModuleTerm runs before 0 is returned.
            if (ComModuleInit(self, pObjMap, hInstance, pLibID) >= 0)
            {
                return 1;
            }

            ComModuleTerm(self);
            return 0;
        }

        // Reason 0 terminates the module. Every reason other than 1 ends by returning 1.
        if (dwReason == 0)
            ComModuleTerm(self);
        return 1;
    }

    internal static unsafe void TermModule(ATL.ach* self)
    {
        AtlModuleTerm((ATL.CAtlModule*)self);
    }

    internal static unsafe HKEY__* GetRegKeyHandle(ATL.CRegKey* self)
    {
        return (HKEY__*)(*(long*)self);
    }

    internal static unsafe int DeleteRegValue(ATL.CRegKey* self, char* lpszValue)
    {
        return RegDeleteValueW(*(long*)self, lpszValue);
    }

    internal static unsafe int SetRegStringValue(ATL.CRegKey* self, char* pszValueName, char* pszValue,
        uint dwType)
    {
        // The byte count includes the terminator. For example, "abc" gives (3 + 1) * 2 = 8.
        if (pszValue != null)
            return RegSetValueExW(*(long*)self, pszValueName, 0, dwType, (byte*)pszValue,
                (uint)((lstrlenW(pszValue) + 1) * 2));
        // A null value returns 13 without calling the registry.
        return 13;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeysEqual(char* k1, char* k2)
    {
        // lstrcmpiW makes the comparison case-insensitive.
        return lstrcmpiW(k1, k2) == 0;
    }

    internal static unsafe int GetParserError(ATL.CRegParser* self, uint f)
    {
        return -2147352567;
    }

    internal static unsafe int AddCharToBuffer(ATL.CRegParser.CParseBuffer* self, char* pch)
    {
        return AddChars(self, pch, 1);
    }

    internal static unsafe int QueryRegObjectInterface(ATL.CRegObject* self, _GUID* f, void** h)
    {
        // No interface is served; every query returns the same error code.
        return -2147467263;
    }

    internal static unsafe uint AddRefRegObject(ATL.CRegObject* self)
    {
        // AddRef returns 1 and Release returns 0 without any count being kept, so these objects'
        // lifetime does not follow reference counts.
        return 1;
    }

    internal static unsafe uint ReleaseRegObject(ATL.CRegObject* self)
    {
        return 0;
    }

    internal static byte HexDigitValue([MarshalAs(UnmanagedType.U2)] char ch)
    {
        // Subtracting '0' makes the cases relative. Values 0 to 9 are digits, 17 to 22 are 'A' to
        // 'F' (ch - 55 gives 10 to 15), and 49 to 54 are 'a' to 'f' (ch - 87 gives 10 to 15). For
        // example, 'c' is 99, and 99 - 87 = 12. Any other char returns 0, the same as '0'.
        int num = ch - 48;
        switch (num)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                return (byte)num;
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
                return (byte)(ch - 55);
            case 49:
            case 50:
            case 51:
            case 52:
            case 53:
            case 54:
                return (byte)(ch - 87);
            default:
                return 0;
        }
    }

    internal static unsafe char* FindChar(char* lpsz, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        // A null or empty string returns null. The scan steps with CharNextW and returns the first
        // match.
        if (lpsz == null)
            return null;
        char c = *lpsz;
        char* result = null;
        if (c != '\0')
        {
            do
            {
                if (c == ch)
                {
                    result = lpsz;
                    break;
                }

                lpsz = CharNextW(lpsz);
                c = *lpsz;
            } while (c != '\0');
        }

        return result;
    }

    internal static unsafe int IsSpace(ATL.CRegParser* self,
        [MarshalAs(UnmanagedType.U2)] char ch)
    {
        int num = ch;
        // Accepts only 9 and 10 (tab and line feed), 13 (carriage return) and 32 (space).
        if (num >= 9 && (num <= 10 || num == 13 || num == 32))
            return 1;
        return 0;
    }

    internal static unsafe IRegistrarBase* InitRegistrar(IRegistrarBase* self)
    {
        return self;
    }

    internal static unsafe IUnknown* InitUnknown(IUnknown* self)
    {
        return self;
    }

    internal static unsafe int GetEnabledFlag(bool* pbEnabled)
    {
        // A null out pointer returns an error code without writing anything.
        if (pbEnabled != null)
        {
            *pbEnabled = s_enabled;
            return 0;
        }

        return -2147467261;
    }

    [SpecialName]
    internal static unsafe ATL.CEvent* MoveHandle(ATL.CEvent* self, ATL.CEvent* h)
    {
        *(long*)self = 0;
        // self is cleared first. The handle then moves from h to self, and h is left empty.
        void* num = (void*)(*(long*)h);
        *(long*)h = 0;
        *(long*)self = (long)(void*)num;
        return self;
    }

    [SpecialName]
    internal static unsafe ATL.CMutex* MoveHandle(ATL.CMutex* self, ATL.CMutex* h)
    {
        *(long*)self = 0;
        void* num = (void*)(*(long*)h);
        *(long*)h = 0;
        *(long*)self = (long)(void*)num;
        return self;
    }

    [SpecialName]
    internal static unsafe ATL.CSemaphore* MoveHandle(ATL.CSemaphore* self, ATL.CSemaphore* h)
    {
        *(long*)self = 0;
        void* num = (void*)(*(long*)h);
        *(long*)h = 0;
        *(long*)self = (long)(void*)num;
        return self;
    }

    internal static unsafe void DestroyException(boost.escaped_list_error* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    internal static unsafe portfolio.data_manager.SPDM_SymbolInfo* CopySymbolInfo(portfolio.data_manager.SPDM_SymbolInfo* self,
        portfolio.data_manager.SPDM_SymbolInfo* _right)
    {
        // _right is passed to AssignSymbolInfo cast to the ITS_PortfolioSymbols struct type, and
        // self is returned for chaining.
        AssignSymbolInfo(self, (ITS_PortfolioSymbols.PDM_SymbolInfo*)_right);
        return self;
    }

    internal static unsafe portfolio.data_manager.SPDM_SymbolInfoLite* CopySymbolInfoLite(portfolio.data_manager.SPDM_SymbolInfoLite* self, portfolio.data_manager.SPDM_SymbolInfoLite* _right)
    {
        AssignSymbolInfo(self, (ITS_PortfolioSymbols.PDM_SymbolInfoLite*)_right);
        return self;
    }

    internal static unsafe ATL.ach* InitAtlModule(ATL.ach* self)
    {
        AtlModuleCtor((ATL.CAtlModule*)self);
        return self;
    }

    internal static unsafe ATL.aek* InitBuffer(ATL.aek* self)
    {
        *(long*)self = 0;
        return self;
    }

    internal static unsafe void FreeBuffer(ATL.aek* self)
    {
        // Clearing the slot after CrtFree leaves no reference to the released buffer.
        CrtFree(*(long*)self);
        *(long*)self = 0;
    }

    internal static unsafe void AttachBuffer(ATL.aek* self, char* p)
    {
        *(long*)self = (long)p;
    }

    internal static unsafe char* DetachBuffer(ATL.aek* self)
    {
        // The slot is cleared, so the caller takes ownership of the buffer and must free it.
        char* ptr = (char*)(*(long*)self);
        *(long*)self = 0;
        return ptr;
    }

    internal static unsafe ATL.ael* InitBuffer(ATL.ael* self)
    {
        *(long*)self = 0;
        return self;
    }

    internal static unsafe char* GetBuffer(ATL.ael* self)
    {
        return (char*)(*(long*)self);
    }

    internal static unsafe ATL.aen* InitBuffer(ATL.aen* self)
    {
        *(long*)self = 0;
        return self;
    }

    internal static unsafe char* GetBuffer(ATL.aen* self)
    {
        return (char*)(*(long*)self);
    }

    internal static unsafe ATL.aeo* InitBuffer(ATL.aeo* self)
    {
        *(long*)self = 0;
        return self;
    }

    internal static unsafe byte* GetBuffer(ATL.aeo* self)
    {
        return (byte*)(*(long*)self);
    }

    internal static unsafe boost.afk* InitEmpty(boost.afk* self)
    {
        return self;
    }

    internal static unsafe boost.afl* InitEmpty(boost.afl* self)
    {
        return self;
    }

    internal static unsafe boost.afm* InitEmpty(boost.afm* self)
    {
        return self;
    }

    internal static unsafe boost.afn* InitEmpty(boost.afn* self)
    {
        return self;
    }

    internal static unsafe boost.afo* InitEmpty(boost.afo* self)
    {
        return self;
    }

    internal static unsafe boost.afp* InitEmpty(boost.afp* self)
    {
        return self;
    }

    internal static void NoOp()
    {
    }

    internal static unsafe void DisposeBuffer(ATL.aek* self)
    {
        CrtFree(*(long*)self);
        *(long*)self = 0;
    }

    internal static unsafe void DisposeBuffer(ATL.ael* self)
    {
        // The buffer is freed but the slot keeps the released address, unlike DisposeBuffer for
        // aek, which clears it.
        free((void*)*(long*)self);
    }

    internal static unsafe void DisposeBuffer(ATL.aen* self)
    {
        free((void*)*(long*)self);
    }

    internal static unsafe void DisposeBuffer(ATL.aeo* self)
    {
        free((void*)*(long*)self);
    }

    [SpecialName]
    internal static unsafe std.agx* AssignEmpty(std.agx* self, std.agx* other)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe std.agz* AssignEmpty(std.agz* self, std.agz* other)
    {
        return self;
    }

    internal static unsafe void AllocateBuffer(ATL.ael* self, ulong nBytes)
    {
        char* ptr = (char*)malloc(nBytes);
        // A failed malloc is passed to AtlThrow as E_OUTOFMEMORY.
        if (ptr == null)
            AtlThrow(-2147024882);
        *(long*)self = (long)ptr;
    }

    internal static unsafe void AllocateBuffer(ATL.aen* self, ulong nBytes)
    {
        // Same failure handling as the ael overload: the slot is written only after a successful
        // malloc.
        char* ptr = (char*)malloc(nBytes);
        if (ptr == null)
            AtlThrow(-2147024882);
        *(long*)self = (long)ptr;
    }

    internal static unsafe void AllocateBuffer(ATL.aeo* self, ulong nBytes)
    {
        byte* ptr = (byte*)malloc(nBytes);
        if (ptr == null)
            AtlThrow(-2147024882);
        *(long*)self = (long)ptr;
    }

    [SpecialName]
    internal static unsafe std.ahd* AssignEmpty(std.ahd* self, std.ahd* other)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe std.aho* AssignEmpty(std.aho* self, std.aho* other)
    {
        return self;
    }

    internal static unsafe ATL.aei.aej* InitStringRef(ATL.aei.aej* self, char** _t)
    {
        *(long*)self = *(long*)_t;
        return self;
    }

    internal static unsafe int CheckedMultiply64(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        // tLeft of 0 is handled first, both because the product is 0 and because the division test
        // below would divide by zero.
        if (tLeft == 0)
        {
            *(long*)ptResult = 0;
            return 0;
        }

        // Overflow is detected without multiplying. For example, with tLeft = 4294967296 and
        // tRight = 4294967296, MaxValue / tLeft = 4294967295 < tRight, so the overflow code is
        // returned and ptResult is left unchanged.
        if (ulong.MaxValue / tLeft < tRight)
            return -2147024362;
        *(long*)ptResult = (long)(tLeft * tRight);
        return 0;
    }

    internal static ulong MultiplyOrThrow(ulong tLeft, ulong tRight)
    {
        ulong result = 0;
        // Same zero case and division test as CheckedMultiply64, but overflow goes to AtlThrow
        // instead of being returned.
        if (tLeft == 0)
        {
            result = 0;
        }
        else if (ulong.MaxValue / tLeft >= tRight)
        {
            result = tLeft * tRight;
        }
        else
        {
            // Overflow is passed to AtlThrow as an arithmetic-overflow HRESULT. If AtlThrow
            // returns, the method returns 0.
            AtlThrow(-2147024362);
        }

        return result;
    }

    internal static unsafe void* PlacementNew(ulong size, char** p)
    {
        // Nothing is allocated: size is ignored, and the object is built at p.
        return (void*)p;
    }

    internal static unsafe void PlacementDelete(void* memory, char** unused)
    {
    }

    [SpecialName]
    internal static unsafe std.ahw* AssignEmpty(std.ahw* self, std.ahw* other)
    {
        return self;
    }

    internal static unsafe void DestroyEmpty(std.aik* self)
    {
    }

    internal static unsafe void DestroyEmpty(std.ail* self)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        // uint.MaxValue marks "not inside DllMain"; any other value is the current reason.
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMainAttach()
    {
        // 1 is treated as the attach reason here and 0 as the detach reason below.
        return __native_dllmain_reason == 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMainDetach()
    {
        return __native_dllmain_reason == 0u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        // Uses the same uint.MaxValue sentinel on __native_vcclrit_reason.
        return __native_vcclrit_reason != uint.MaxValue;
    }
}
