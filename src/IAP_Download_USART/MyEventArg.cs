/*
 * Event data with one settable string, Text, which stays null until assigned.
 */
using System;

namespace IAP_Download_USART
{
    public class MyEventArg : EventArgs
    {
        public String Text { get; set; }
    }

}
