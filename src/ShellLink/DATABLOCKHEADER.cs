using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;
using System.Security;

namespace ShellLink
{
    public struct DATABLOCKHEADER
    {
        /// <summary>
        /// Each block's size includes this header.
        /// </summary>
        public uint cbSize;							// The size, in bytes, of this extra data block. 
        public uint dwSignature;					// Signature of this extra data block. 
    }
}
