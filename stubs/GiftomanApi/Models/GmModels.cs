// Replacement for the models of the backend's client library GiftomanApi: only the members the
// program reads.
using System;

namespace GiftomanApi.Models
{
    /// <summary>Base of every response and of the error.</summary>
    public class GmBaseModel
    {
    }

    public class GmError : GmBaseModel
    {
        public GmError(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    /// <summary>How a value is shown: plain number, fiscal amount, printed money, percent.</summary>
    public enum GmDataType
    {
        Number,
        Fiscal,
        Print,
        Percent
    }
}
