using System;

////////////////////////////////////////////////////////////////////////////
// This module contains an EventArgs simple class for user defined data
// passing.
////////////////////////////////////////////////////////////////////////////
namespace IBM.Data.Tools.db2vcmui.eventargs
{
    /// <summary> 
    /// Contains some simple Event Args information to customize the event 
    /// argument being passed into the method. 
    /// </summary>
    public class DataEventArgs : EventArgs
    {
        private object data;
        private int index;
        private string stringData;
        private object[] dataArguments;

        /// <summary>
        /// Constructor of the DataEventArgs Class.
        /// </summary>
        public DataEventArgs(object data)
        {
            // Only the data object is set here. Index starts at 0, and StringData and
            // EventDataArguments start as null until assigned.
            this.data = data;
        }

        /// <summary>
        /// Sets or gets the Event's Data Arguments.
        /// </summary>
        public Object[] EventDataArguments
        {
            // The array is stored as given, not copied. Later changes to it by the caller show
            // through this property.
            set { this.dataArguments = value; }
            get { return this.dataArguments; }
        }

        /// <summary>
        /// Sets or gets the Event's Data.
        /// </summary>
        public Object EventDataObject
        {
            set { this.data = value; }
            get { return this.data; }
        }

        /// <summary>
        /// Sets or gets the Event's Index.
        /// </summary>
        public int Index
        {
            set { this.index = value; }
            get { return this.index; }
        }

        /// <summary>
        /// Sets or gets the Event's String.
        /// </summary>
        public String StringData
        {
            set { this.stringData = value; }
            get { return this.stringData; }
        }

    }

}
///////////////////////////////////////////////////////////////////////////////
////                End of EventDataArguments Simple Module                ////
///////////////////////////////////////////////////////////////////////////////
