using System;

namespace VelleRix.WF
{
    /// <summary>
    /// A mark of a step: Ready until it is signed.
    /// </summary>
    public class WFMark
    {
        private string id;
        private WFState state;
        private bool required;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public WFState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// The step cannot move on while a required mark is Ready.
        /// </summary>
        public bool Required
        {
            get { return required; }
            set { required = value; }
        }

        internal void FromMark(Mark m)
        {
            this.id = m.ID;
            this.state = (WFState)m.State;
            this.required = m.Required != 0;
        }
    }
}
