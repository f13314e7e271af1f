using System;
using System.Timers;
using Bridges;
using Globals;
using log4net;

namespace Net2SrvBase
{
    public delegate void SchedulerCallback(object state);

    /// <summary>
    /// One-shot timers: Schedule(ms, callback, state) calls back once after the delay, Cancel(timer)
    /// cancels.
    /// </summary>
    public class Scheduler
    {
        public Timer Schedule(double milliseconds, SchedulerCallback callback, object state)
        {
            Timer timer = new Timer(milliseconds);
            timer.AutoReset = false;
            timer.Elapsed += (sender, e) => callback(state);
            timer.Start();
            return timer;
        }

        public void Cancel(Timer timer)
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    /// <summary>
    /// What a service does: Start loads the settings, connects to the server and calls
    /// CustomStart; Stop calls CustomStop and disconnects.
    /// </summary>
    public abstract class BaseLogic<T> where T : SettingsStoreBase, new()
    {
        private static readonly ILog _log = LogManager.GetLogger("BaseLogic");

        protected T m_settings;
        protected OemGateway m_net2XS;
        protected Scheduler m_scheduler = new Scheduler();
        private bool _started;

        protected abstract void CustomStart();

        protected abstract void CustomStop();

        protected virtual void OnFailedToStart(string message)
        {
        }

        /// <summary>
        /// False once the service wants to end.
        /// </summary>
        public virtual bool Continue()
        {
            return true;
        }

        public bool Start()
        {
            try
            {
                m_settings = new T();
                m_net2XS = new OemGateway();
                OemCredentials connection = new OemCredentials();
                m_net2XS.Connect(connection.GetOperatorId(), connection.GetPassword(), connection.GetHost(), connection.GetPort());
                CustomStart();
                _started = true;
            }
            catch (Exception e)
            {
                _log.Error(e);
                OnFailedToStart(e.Message);
            }
            return _started;
        }

        public void Stop()
        {
            if (_started)
            {
                _started = false;
                CustomStop();
            }
            if (m_net2XS != null)
            {
                m_net2XS.Dispose();
            }
        }
    }
}
