/*
 * Event data carrying one value of any type; the constructor sets it, and it can be reassigned
 * later.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography;

namespace IAP_Download_USART
{
    public class LEventArgs : EventArgs
    {
        public LEventArgs(object value)
        {
            this.Value = value;
        }
        public object Value { get; set; }
    }
}
