/*
 * Two commands that end automated or real-time trading. Each is enabled by the current environment
 * mode and builds a thunk for the host with a command id and a context. The thunk runs inside a
 * StopATProgress display when the mode is EM_ATHibernated, or directly otherwise. Both commands
 * then raise ID_CMD_SYNC. Calls flow from Do to DoCmdID with a new id, then to Do(id, ctx).
 */
using System;
using ProductPathInfo;

using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;

using PortfolioCommon;

using BugSlayerClientNET;

namespace PortfolioManagerAdapter.portfolio.commands
{
    /*===============================================================================================*/
    //StopATAfterHibernate
    internal sealed class StopATAfterHibernateCmd : BaseCommand
    {
        public StopATAfterHibernateCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            bool ok_obtained = false;

            try
            {
                m_enabled = true;
                AddChangeCategory( ChangesCategory.CC_OPP_SET_STATE );
                ok_obtained = true;
            }
            finally
            {
                if( !ok_obtained )
                    Dispose( true );
            }
        }

        public override bool UpdateState()
        {
            bool old_state = m_enabled;

            // Enabled only while the environment is in EM_ATHibernated mode.
            m_enabled = host.Environment.CurrentMode == Mode.EM_ATHibernated;

            return old_state != m_enabled;
        }

        public override void Do()
        {
            // Each parameterless run draws a fresh id from IDSGeneratorNet.
            DoCmdID( IDSGeneratorNet.nextCmdID() );
        }

        public override void DoCmdID( int cmdID, object ctx )
        {
            Do( cmdID, ctx );
        }

        public override void DoCmdID( int cmdID )
        {
            // Passes the boxed integer 1 as the context, whereas FinishRTCmd passes null here.
            Do( cmdID, 1 );
        }

        public override void Do( int cmdID, object ctx )
        {
            StopATAferHibernateThunk thunk = new StopATAferHibernateThunk( cmdID, host, ctx );

            System.Action stopAT = thunk.Do;

            // In hibernated mode the stop runs through the StopATProgress display; otherwise it is
            // invoked directly during this call.
            if( Mode.EM_ATHibernated == host.Environment.CurrentMode )
                new StopATProgress( stopAT ).Show( host.Environment );
            else //cmd button pressed
                stopAT();

            // Raised on both branches once the call above returns.
            host.Environment.EventsGenerators.GetGenerator( EventsID.ID_CMD_SYNC )
                                             .Generate( null );
        }
    }

    /*===============================================================================================*/
    //FinishRT
    internal sealed class FinishRTCmd : BaseCommand
    {
        public FinishRTCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            bool ok_obtained = false;

            try
            {
                m_enabled = true;
                AddChangeCategory( ChangesCategory.CC_OPP_SET_STATE );
                ok_obtained = true;
            }
            finally
            {
                if( !ok_obtained )
                    Dispose( true );
            }
        }

        #region BaseCommand Implementation
        public override bool UpdateState()
        {
            bool old = m_enabled;

            // Enabled whenever IsCurrentModeATorRT reports true.
            m_enabled = host.Environment.IsCurrentModeATorRT;

            return old != m_enabled;
        }

        public override void Do()
        {
            DoCmdID( IDSGeneratorNet.nextCmdID() );
        }

        public override void DoCmdID( int cmdID, object ctx )
        {
            Do( cmdID, ctx );
        }

        public override void DoCmdID( int cmdID )
        {
            Do( cmdID, null );
        }

        public override void Do( int cmdID, object ctx )
        {
            // Same flow as StopATAfterHibernateCmd.Do, with a real-time deactivation thunk in
            // place of the stop thunk.
            var deactivateRT = new DeactivateRTPortfolioThunk( cmdID, host, ctx );

            System.Action do_deactivate = deactivateRT.Do;

            if( Mode.EM_ATHibernated == host.Environment.CurrentMode )
                new StopATProgress( do_deactivate ).Show( host.Environment );
            else //cmd button pressed
                do_deactivate();

            host.Environment.EventsGenerators.GetGenerator( EventsID.ID_CMD_SYNC ).Generate( null );
        }

        #endregion
    }
}
