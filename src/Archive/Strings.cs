using System;
using java.util;
using java.util.zip;
using java.io;

namespace IBM.Data.Tools.Archive
{
    /// <summary>
    /// Digit count constants.
    /// </summary>
    
    [System.Runtime.InteropServices.ComVisible(false)]
    struct DigitLimits
    {
        /// <summary>
        /// These are plain named counts. They carry no meaning beyond their values.
        /// </summary>
        public const int Ten = 10;
        public const int Nine = 9;
        public const int Eight = 8;
        public const int Seven = 7;
        public const int Six = 6;
        public const int Five = 5;
        public const int Four = 4;
        public const int Three = 3;
        public const int Two = 2;
        public const int One = 1;
    }


    ///<summary>
    /// A delegate used to return Jar Entries of a java.util.jar.JarFile object.
    ///</summary>
    ///<returns>
    /// An java.util.Enumeration of the Entries available in the file.
    ///</returns>
    public delegate java.util.Enumeration EnumerationSupplier();

    
    ///<summary>
    /// A delegate used to find Jar Entries
    ///</summary>
    ///<param name="entry">
    /// Parameter to validate if the entry is a java matching entry.
    ///</param>
    ///<returns>
    /// Boolean value indicating if the entry is a java matching entry.
    ///</returns>
    public delegate bool ZipEntryCallback(java.util.zip.ZipEntry entry);

}
