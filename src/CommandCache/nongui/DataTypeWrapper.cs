/*
 * Wraps a Db2DataType held in the public Core field and exposes its settings as properties, most
 * of which forward each get and set straight to Core. Setting Type is the one path that replaces
 * Core: a handler subscribed to OnDataTypeChange supplies the new object, otherwise
 * Db2DataType.FromTypeName builds it from the name. Settings written through the other properties
 * go to whichever Core is current, so a later Type change that swaps Core leaves them on the old
 * object. Compatible and promotional type lists are offered both as properties on Core and as
 * Build calls.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;
using IBM.Data.DB2;



namespace IBM.Data.Tools.CommandCache.nongui 
{
    public class DataTypeWrapper 
    {
        /// <summary>
        /// Custom add and remove lock on this instance, so concurrent subscribe and unsubscribe
        /// calls do not lose updates to the shared dataTypeChanged delegate.
        /// </summary>
        public event DataTypeChangeHandler OnDataTypeChange 
        {
            add 
            {
                lock(this) 
                {
                    dataTypeChanged += value;
                }
            }
            remove 
            {
                lock(this) 
                {
                    dataTypeChanged -= value;
                }
            }
        }

        public DataTypeWrapper() 
        {
            // Null is handed to FromTypeName as the type name, so what a default wrapper starts as
            // is decided by Db2DataType.
            Core = Db2DataType.FromTypeName(null); 
        }
        
        public DataTypeWrapper(string iBMSQLColumntype) 
        {
            Core = Db2DataType.FromTypeName(iBMSQLColumntype);
        }
        
        public string Type 
        {
            get 
            {
                return Core.Type;
            }        
            set 
            {
                // A subscribed handler takes over building the new Core and receives this wrapper
                // plus the requested type name.
                if (null != dataTypeChanged)
                {
                    // With several handlers subscribed, invoking the multicast delegate returns
                    // only the last handler's result, and that alone becomes Core.
                    Core = dataTypeChanged(this, value);
                }
                else
                {
                    Core = Db2DataType.FromTypeName(value);
                }
            }
        }
        
        public bool ForBitData 
        {
            get 
            {
                return Core.ForBitData;       
            }
            set 
            {
                Core.ForBitData = value;
            }
        }
        
        public bool ForMixedData 
        {
            get 
            {
                return Core.ForMixedData;
            }
            set 
            {
                Core.ForMixedData = value;
            }
        }

        /// <summary>
        /// Despite the name, this reads and writes Core.CCSID as a bool flag.
        /// </summary>
        public bool CCSIDSubType 
        {
            get 
            {
                return Core.CCSID;
            }
            set 
            {
                Core.CCSID = value;
            }
        }        
        
        public int CCSIDLength 
        {
            get 
            {
                return Core.CCSIDLength;
            }
            set 
            {
                Core.CCSIDLength = value;
            }
        }
        
        public bool ForSBCSData 
        {
            get 
            {
                return Core.ForSBCSData;
            }
            set 
            {
                Core.ForSBCSData = value;
            }
        }
        
        /// <summary>
        /// The string set is parsed by SetSubTypeFromName and the string read is produced by
        /// GetSubTypeDescription, so reading back may not return the exact text that was set.
        /// </summary>
        public string CharSubType 
        {
            get 
            {
                return Core.GetSubTypeDescription();
            }
            set 
            {
                Core.SetSubTypeFromName(value);
            }
        }
        
        public string EncodingSchema 
        {
            get 
            {
                return Core.GetSchemaName();
            }
            set 
            {
                Core.SetSchemaFromName(value);
            }
        }
        
        public bool NoCharSubType 
        {
            get 
            {
                return Core.NoCharSubType;
            }
            set 
            {
                Core.NoCharSubType = value;
            }
        }        
        
        public bool DefaultSchema 
        {
            get 
            {
                return Core.DefaultSchema;
            }
            set 
            {
                Core.DefaultSchema = value;
            }
        }
        
        public bool EBCDICSchema 
        {
            get 
            {
                return Core.EBCDICSchema;
            }
            set 
            {
                Core.EBCDICSchema = value;
            }
        }
        
        public bool ASCIISchema 
        {
            get 
            {
                return Core.ASCIISchema;
            }
            set 
            {
                Core.ASCIISchema = value;
            }
        }
        
        /// <summary>
        /// The param-prefixed properties map to Core's Unit, Precision, Scale and Length with no
        /// checks of their own.
        /// </summary>
        public string paramUnit 
        {
            get 
            {
                return Core.Unit;
            }
            set 
            {
                Core.Unit = value;
            }
        }
        
        public int paramPrecision 
        {
            get 
            {
                return Core.Precision;
            }
            set 
            {
                Core.Precision = value;
            }
        }
        
        public int paramScale 
        {
            get 
            {
                return Core.Scale;
            }
            set 
            {
                Core.Scale = value;
            }
        }                
        
        public int paramLength 
        {
            get 
            {
                return Core.Length;
            }
            set 
            {
                Core.Length = value;
            }
        }
        
        public string DefaultValue
        {
            get 
            {
                return Core.DefaultValue;       
            }     
            set 
            {
                Core.DefaultValue = value;
            }
        }

        /// <summary>
        /// Only the given length is checked, against Core's maximum for its current type.
        /// </summary>
        public bool IsCompatibleWith(int length)
        {
            return Core.IsWithinMaxLength(length);             
        }        
        
        /// <summary>
        /// Returns Core's stored list, whereas GetCompatibleDataTypes below calls
        /// BuildCompatibleDataTypes.
        /// </summary>
        public SortedList CompatibleDataTypes 
        {
            get 
            {
                return Core.CompatibleDataTypes;
            }
        }
        
        public SortedList PromotionalDataTypes 
        {
            get 
            {
                return Core.PromotionalDataTypes;
            }
        }
        
        public SortedList GetCompatibleDataTypes()
        {            
            return Core.BuildCompatibleDataTypes();
        }

        public SortedList GetPromotionalDataTypes()
        {            
            return Core.BuildPromotionalDataTypes();
        }
        
        /// <summary>
        /// Virtual so subclasses can produce their own declaration; the base passes false for both
        /// ToSqlDefinition flags.
        /// </summary>
        public virtual string ToSqlDeclaration()
        {
            return Core.ToSqlDefinition(false, false);
        }

        public string DisplayID 
        {
            get 
            {
                return Core.DisplayID;
            }
        }
        
        /// <summary>
        /// Null until a handler subscribes; the Type setter uses that to choose between the handler
        /// and FromTypeName.
        /// </summary>
        private DataTypeChangeHandler dataTypeChanged = null;
        /// <summary>
        /// Public and assignable, so callers can replace Core directly without going through the
        /// Type setter or the event.
        /// </summary>
        public Db2DataType Core;
        
        /// <summary>
        /// Handlers return the Db2DataType that becomes the wrapper's new Core.
        /// </summary>
        public delegate Db2DataType DataTypeChangeHandler(object Sender,string NewType);        
        
        
    }

}
