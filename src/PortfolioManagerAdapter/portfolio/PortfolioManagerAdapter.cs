/*
 * Declares internal extensions of the public PMAdapterInterface contracts for the portfolio
 * manager, its strategies, symbol grids and signals, adding positions, editing operations, state
 * snapshots and access to native objects through NativeRef pointers. They nest by property:
 * PortfolioManagerHost.StrategyColl gives IStrategiesColl_inner, whose Get returns
 * IStrategy_inner, which exposes GridInner and SignalsInner, and SignalsInner yields ISignal_inner
 * items. PortfolioManagerHostEx adds a raw pointer to the implementation. IDynamicCommandCreator
 * builds dynamic commands from a host and the current context.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using StrategySymbol = PMAdapterInterface.portfolio.Instrument;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter.portfolio.details;

namespace PortfolioManagerAdapter.portfolio
{
    #region Support for wrapping data provider instance

    /// <summary>
    /// Declared unsafe because members use NativeRef pointer types.
    /// </summary>
    unsafe interface ISignal_inner :
        ISignal
    {
        int RealIndex { get; }

        /// <summary>
        /// IndexerName changes the compiled property name from Item to the given name; it does not
        /// change how the indexer is used from C#.
        /// </summary>
        [IndexerName("RawSignalObject")]
        NativeRef* this[NativeRef* result] { get; }

        object SerializeState { get; set; }
    } // interface ISignal_inner

    unsafe interface ISignalsCollection_inner :
        ISignalsCollection
    {
        /// <summary>
        /// The new modifier hides the base Get with the same parameters, so callers holding the
        /// inner interface get the richer type without a cast.
        /// </summary>
        new ISignal_inner Get(int index);

        new ISignal_inner Last { get; }

        NativeRef* AddSignal(NativeRef* result, string _name);

        void DeleteSignal(int index);

        void MoveSignal(int index, int offset);

        object SerializeState { get; set; }

        [IndexerName("ChangesLocker")]
        NativeRef* this[NativeRef* result] { get; }

    } // interface ISignalsCollection_inner

    unsafe interface ISymbolsGrid_inner :
        ISymbolsGrid
    {
        void InsertRow(int _insert_before);

        new void DeleteRow(int _index);

        [IndexerName("ChangesLocker")]
        NativeRef* this[NativeRef* result] { get; }

        /// <summary>
        /// U1 marshals the bool as a single byte instead of the default four-byte Windows BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        new bool Verify(IList<PMAdapterInterface.GridRangeOwned> _error_ranges);

        uint CheckBBQuery();

        void Normalize();

    } // interface ISymbolsGrid_inner

    /// <summary>
    /// DefaultMember marks Item as the type's default member for reflection and late-bound callers.
    /// </summary>
    [DefaultMember("Item")]
    interface IStrategiesColl_inner :
        PMAdapterInterface.portfolio.IPortfolioStrategies
    {
        new IStrategy_inner Get(int _index);

        new IStrategy_inner AddStrategy();
        new IStrategy_inner CloneStrategy(int _index_from);

        /// <summary>
        /// Returns an untyped object; PasteStrategy accepts an object as its argument and returns a
        /// strategy.
        /// </summary>
        object CopyStrategy(int _index_from);
        IStrategy_inner PasteStrategy(object strategy);

        /// <summary>
        /// Takes an array, so several strategies can be deleted in one call.
        /// </summary>
        void DeleteStrategy(int[] _idxs);
        void MoveStrategy(int index, int offset);

        object SerializeState { get; }

    } // interface IStrategiesColl_inner

    unsafe interface IStrategy_inner :
        PMAdapterInterface.portfolio.IPortfolioStrategy
    {
        int Index   { get; }

        ISymbolsGrid_inner GridInner { get; }

        ISignalsCollection_inner SignalsInner { get; }

        object SerializeState { get; }

        /// <summary>
        /// Takes a NativeRef pointer named result and returns a NativeRef pointer, the same shape
        /// as the indexers.
        /// </summary>
        NativeRef* get_RawGrid(NativeRef* result);

        NativeRef* get_RawStrategyObject(NativeRef* result);

        bool Active { [return: MarshalAs(UnmanagedType.U1)] get; }

        bool SignalsIsReady { [return: MarshalAs(UnmanagedType.U1)] get; }

        bool SymbolsIsEmpty { [return: MarshalAs(UnmanagedType.U1)] get; }

        [IndexerName("RawStrategyProperties")]
        NativeRef* this[NativeRef* result] { get; }
    } // interface IStrategy_inner

    #endregion

    #region Support for wrapping portfolio manager instance

    unsafe interface PortfolioManagerHost :
        PMAdapterInterface.portfolio.IPortfolioManager
    {
        PMAdapterInterface.environment.IEnvironment Environment { get; }

        IStrategiesColl_inner StrategyColl { get; }

        void UpdateDefaultSymbolInfo(PMAdapterInterface.portfolio.Instrument symbol);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsSymbolExist(StrategySymbol _symbol_info);

        void ApplyResolveParams();
        void ApplyCurrency();

        object SerializeState { get; }

        #region Allow to access object instances via low level objects

        /// <summary>
        /// The symbol is passed by ref, so the implementation can write back into the caller's
        /// variable.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool FindSymbol(ref StrategySymbol _symbol_info);

        NativeRef* get_DataLoader(NativeRef* result);

        NativeRef* get_BackTester(NativeRef* result);

        NativeRef* get_Optimizer(NativeRef* result);
        NativeRef* get_CurrentOptimizer(NativeRef* result);
        NativeRef* get_WFOOptimizer(NativeRef* result);
        NativeRef* get_ClassicOptimizer(NativeRef* result);

        NativeRef* get_RawStrategyManager(NativeRef* result);

        NativeRef* get_RawOptimizeManager(NativeRef* result);

        [IndexerName("RTBackTester")]
        NativeRef* this[NativeRef* result] { get; }

        #endregion

        /// <summary>
        /// The parameter is marshalled as a one-byte bool, like the U1 return values.
        /// </summary>
        void PrepareAT(int cmdID, [MarshalAs(UnmanagedType.U1)] bool _switch_at_on);

        [return: MarshalAs(UnmanagedType.U1)]
        bool ActivateRTPortfolio();

        void DeactivateRTPortfolio(int cmdID, object ctx);

        void StopATAferHibernate(int cmdID, object ctx);

        bool PMMSignalReady { [return: MarshalAs(UnmanagedType.U1)] get; }

    } // interface PortfolioManagerHost

    /// <summary>
    /// Implementator returns a raw pointer, which C# allows only for unmanaged types.
    /// </summary>
    unsafe interface PortfolioManagerHostEx : PortfolioManagerHost
    {
        details.PortfolioManagerImpl* Implementator();

    } // interface PortfolioManagerHostEx

    #endregion

    namespace commands.details
    {
        interface IDynamicCommandCreator
        {
            /// <summary>
            /// The host and the current context are the only inputs from which a command is built.
            /// </summary>
            PMAdapterInterface.commands.IDynamicCommand create(PortfolioManagerHost _host,

                                                               PMAdapterInterface.environment.ICurrentContext _context);
        } // interface IDynamicCommandCreator
    } // commands.details
} // portfolio
