/*
 * Commands that remove, add and reorder strategies in the host's strategy collection. Remove
 * deletes the whole selection in one call and asks for confirmation only in the parameterless Do.
 * Add creates a strategy and names it from the string passed as data. The two move commands share
 * a base class that shifts the single selected strategy one step. Each subclass supplies the
 * direction and the edge test that disables the move at the end of the list.
 */
namespace PortfolioManagerAdapter.portfolio.commands
{
    using System;
    using System.Text;
    using System.Windows.Forms;

    using PMAdapterInterface;
    using PMAdapterInterface.portfolio;
    using PMAdapterInterface.templates;
    using ProductPathInfo;
    using PMAdapterInterface.commands;
    using PMAdapterInterface.environment;

    internal class RemoveStrategyCmd : BaseCommand
    {
        public RemoveStrategyCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            this.AddChangeCategory( ChangesCategory.Strategy_s );
            this.AddChangeCategory( ChangesCategory.Strategies );
        }

        #region ICommand implementation
        public override void Do()
        {
            this.DoImpl( true );
        }

        /// <summary>
        /// With data, as when the host runs the command itself, no confirmation is asked.
        /// </summary>
        public override void Do(object _data)
        {
            this.DoImpl( false );
        }

        public override void DoCmdID(int cmdID, object _data)
        {
            Do(_data);
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;

            // At least one strategy must always remain. Example: with 3 strategies, selecting 2
            // enables removal, while selecting all 3 disables it. With a single strategy the
            // command is always disabled.
            m_enabled = 1 < host.Strategies.Count &&
                   host.Environment.CurrentStrategies.Count != host.Strategies.Count;

            return old != m_enabled;
        }

        #endregion


        private void DoImpl( bool _show_msg )
        {
            if( !Enabled )
            {
                throw new System.InvalidOperationException( "Command not enabled!" );
            }

            if (_show_msg)
            {
                StringBuilder caption = new StringBuilder();
                // The question is worded for one or for several strategies, depending on the
                // selection count.
                if (host.Environment.CurrentStrategies.Count > 1)
                {
                    caption.AppendLine("Do you really want to delete selected strategies?");
                }
                else
                {
                    caption.AppendLine("Do you really want to delete this strategy?");
                }

                // Any answer other than Yes cancels without deleting anything.
                if( DialogResult.Yes !=
                    global::ProductPathInfo.ProductPathInfo.MessageBox(
                        caption.ToString(),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question ) )
                {
                    return;
                }
            }

            // The selection is copied into a plain array and passed to DeleteStrategy in a single
            // call.
            int[] ids = new int[host.Environment.CurrentStrategies.Count];
            for (int i = 0; i < host.Environment.CurrentStrategies.Count; ++i)
            {
                ids[i] = host.Environment.CurrentStrategies[i];
            }
            host.StrategyColl.DeleteStrategy(ids);
        }
    }

    internal class AddStrategyCmd : BaseCommand
    {
        public AddStrategyCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            // Enabled from construction. This class registers no change categories and does not
            // override UpdateState.
            m_enabled = true;
        }

        #region ICommand implementation
        public override void Do(object data)
        {
            if( !Enabled )
            {
                throw new System.InvalidOperationException( "Command not enabled!" );
            }

            // The name comes from data; an argument that is not a string throws
            // InvalidCastException at the cast.
            host.StrategyColl.AddStrategy().Name = (string)data;
        }

        public override void Do()
        {
            // The parameterless form always throws, and DoCmdID(int) leads here too. Callers must
            // pass the name.
            throw new System.InvalidOperationException( "Method not implemented! Call Do(object data)" );
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }
        #endregion
    }

    abstract internal class MoveStrategyBaseCmd :  BaseCommand
    {
        /// <summary>
        /// The result is cast to int and passed to MoveStrategy as the direction.
        /// </summary>
        protected abstract eMoveDirection direction();
        /// <summary>
        /// Consulted only after UpdateState has confirmed that exactly one strategy is selected.
        /// </summary>
        protected abstract bool check_selection();

        public MoveStrategyBaseCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Strategies);
        }

        #region ICommand implementation
        public override void Do(object _data)
        {
            this.Do();
        }

        public override void Do()
        {
            if( !Enabled )
                throw new System.InvalidOperationException( "Command not enabled!" );
            // Moves the first selected strategy, which UpdateState requires to be the only one.
            host.StrategyColl.MoveStrategy(
                    host.Environment.CurrentStrategies[0],
                    (int) direction());
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            // Zero or several selected strategies turn the command off.
            if (host.Environment.CurrentStrategies.Count != 1)
            {
                bool was_enabled = m_enabled;
                m_enabled = false;
                // Returns true exactly when the command has just switched from on to off, keeping
                // the changed-flag contract of the other path.
                return was_enabled;
            }

            bool old = m_enabled;

            m_enabled = host.Strategies.Count > 1 && check_selection();

            return old != m_enabled;
        }
        #endregion
    }

    internal class MoveStrategyDownCmd : MoveStrategyBaseCmd
    {
        public MoveStrategyDownCmd( PortfolioManagerHost _host )
            : base( _host )
        {
        }

        override protected eMoveDirection direction()
        {
            return eMoveDirection.down;
        }

        override protected bool check_selection()
        {
            // The selection entry is compared as a position. Example: with 4 strategies, selecting
            // position 3 disables moving down.
            return host.Environment.CurrentStrategies[0] !=
                   host.Strategies.Count - 1;
        }
    }

    internal class MoveStrategyUpCmd : MoveStrategyBaseCmd
    {
        public MoveStrategyUpCmd( PortfolioManagerHost _host )
            : base( _host )
        {
        }

        override protected eMoveDirection direction()
        {
            return eMoveDirection.up;
        }

        override protected bool check_selection()
        {
            // Moving up is disabled when the first strategy is selected.
            return host.Environment.CurrentStrategies[0] != 0;
        }
    }

}
