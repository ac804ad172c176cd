/*
 * Exception the engine throws for workflow rule failures, such as an unknown process or a task
 * with no steps.
 */
using System;

namespace VelleRix.WF
{
    public class WFException : Exception
    {
    
        public WFException() : base() { }
        public WFException(string message)
            : base(message)
        { }

        public WFException(string message, Exception innerException)
            : base(message, innerException)
        { }

 
    }
}
