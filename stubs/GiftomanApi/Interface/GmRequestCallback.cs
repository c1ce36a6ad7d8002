// Replacement for the backend's client library GiftomanApi: the request callback.
using GiftomanApi.Models;

namespace GiftomanApi.Interface
{
    /// <summary>
    /// Result of a request: error null and the response model on success, or the error and a null
    /// model; requestTime is the seconds the request took.
    /// </summary>
    public delegate void GmRequestCallback(GmError error, GmBaseModel model, double requestTime);
}
