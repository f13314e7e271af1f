/*
 * Decides whether a gate built from a configuration of type T0, which must derive from Bp, is
 * granted, and with which au value. The constructor runs Initialize once. Initialize asks the aV
 * validator, keyed by config.p(), which stored status applies, and keeps that value when it is
 * neither CK nor Ck and equals config.G(). Otherwise ResolveStatus uses config.g() to choose
 * between the grace-window check and the expiry check, and any result other than CK sets
 * IsGranted. The static bypass flag skips the aw.A check for an expiry that is still in the
 * future.
 */
using System;
using log4net;
using Bridges;
using Localization;

namespace App.Mailing
{
    public class ActivationGate<T0> where T0 : Bp
    {
        private static readonly ILog log = LogManager.GetLogger(StringTable.cs());

        /// <summary>
        /// The field is static in a generic class, so one flag is shared by every gate with the
        /// same T0. It must be set before construction, because it is read during Initialize.
        /// </summary>
        private static bool bypass = false;

        private aV validator;
        private au status;
        private T0 config;
        private bool isGranted;

        public bool IsGranted
        {
            get { return isGranted; }
        }

        public au Status
        {
            get { return status; }
        }

        public static void SetBypass(bool b)
        {
            bypass = b;
        }

        public ActivationGate(T0 theConfig)
        {
            config = theConfig;
            this.Initialize();
        }

        protected void Initialize()
        {
            // A match only logs an error, and setup goes on to build the validator from the same
            // value.
            if (StringTable.cJ().Equals(config.D()))
            {
                log.Error("configuration file is no more, this application might stop");
            }
            validator = new aV(config.D());
            status = ReadStoredStatus();

            // For example, a stored CI with config.G() returning CI returns here. A stored CI
            // against a config.G() of CJ falls through to ResolveStatus.
            if (status != au.CK && status != au.Ck && status == config.G())
            {
                return;
            }

            status = ResolveStatus();
            if (status != au.CK)
            {
                isGranted = true;
                return;
            }
        }

        protected au ReadStoredStatus()
        {
            var result = au.CK;
            var key = config.p();
            log.DebugFormat(StringTable.cK(), key, config.a(config.G()));
            // The four checks run in this order and the first that passes wins, so a key accepted
            // by both G and F reads as CI. If none passes, the result stays CK.
            if (validator.G(key))
            {
                result = au.CI;
            }
            else if (validator.e(key))
            {
                result = au.Ci;
            }
            else if (validator.F(key))
            {
                result = au.CJ;
            }
            else if (validator.f(key))
            {
                result = au.Cj;
            }

            if (result == au.CK)
            {
                log.Info(StringTable.ck());
            }
            else
            {
                log.InfoFormat(StringTable.cL(), DescribeStatus(config.G()), DescribeStatus(result));
            }
            return result;
        }

        /// <summary>
        /// Static, so any caller can label an au value; values other than the seven listed fall to
        /// cP().
        /// </summary>
        public static string DescribeStatus(au value)
        {
            switch (value)
            {
                case au.CI:
                    return StringTable.cl();
                case au.Ci:
                    return StringTable.cM();
                case au.CJ:
                    return StringTable.cm();
                case au.Cj:
                    return StringTable.cN();
                case au.CK:
                    return StringTable.cn();
                case au.Ck:
                    return StringTable.cO();
                case au.CL:
                    return StringTable.co();
                default:
                    return StringTable.cP();
            }
        }

        protected au ResolveStatus()
        {
            if (config.g())
            {
                return CheckGraceWindow();
            }
            return CheckExpiry();
        }

        protected au CheckExpiry()
        {
            var expiry = config.E();
            // An expiry equal to DateTime.MinValue yields Ck rather than CK, which Initialize
            // still treats as granted.
            if (expiry == DateTime.MinValue)
            {
                return au.Ck;
            }

            // Only an expiry strictly later than the local clock can keep config.G(); an expiry at
            // or before now logs and gives CK.
            if (expiry > DateTime.Now)
            {
                var stored = config.G();
                if (bypass)
                {
                    return stored;
                }
                if (aw.A(expiry, config.D()))
                {
                    log.InfoFormat(StringTable.cp(), expiry, DescribeStatus(stored));
                    return stored;
                }
                log.WarnFormat(StringTable.cQ());
                return au.CK;
            }

            log.InfoFormat(StringTable.cq(), expiry);
            return au.CK;
        }

        protected au CheckGraceWindow()
        {
            var until = config.F();
            var signature = config.Q();
            // Both conditions are required. A valid signature with a past date and an invalid one
            // with a future date both end in CK, told apart only by the warning that is logged.
            var isValid = validator.a(signature, until);
            if (isValid && until > DateTime.Now)
            {
                log.InfoFormat(StringTable.cR(), until);
                return config.G();
            }

            if (!isValid)
            {
                log.WarnFormat(StringTable.cr(), until);
            }
            else
            {
                log.WarnFormat(StringTable.cS(), until);
            }
            return au.CK;
        }
    }
}
