/*
 * Reports whether a trial build may still run by comparing today's local date with a fixed cutoff.
 */
using System;

namespace VelleRix
{
    public class VersionValid
    {
        public const string InvalidMessage = "您使用的试用版本已经过期，请您尽快与系统开发商联系。";
        /// <summary>
        /// Ignores instr; returns false only once the local date is past the cutoff, and the cutoff
        /// day itself still passes.
        /// </summary>
        public static bool IsValid(string instr)
        {
            if (DateTime.Now.Date > Convert.ToDateTime("2009-05-10"))
            {
                return false;
            }
            return true;
        }
    }
}
