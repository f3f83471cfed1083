/*
 * Contract that sends a serialized object to a named API method, with or without a typed result.
 */
namespace SYRATO.PCSv2.OperationContracts
{
    public interface IApiRestClient
    {
        TResult SendRequest<TResult>(string requestMethod, object objectToSerialize);

        void SendRequest(string requestMethod, object objectToSerialize);
    }
}
