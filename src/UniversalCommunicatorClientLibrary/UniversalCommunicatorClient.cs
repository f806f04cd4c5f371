/*
 * Posts JSON to the Universal Communicator service: an empty object to open or close the Z report,
 * or the serialized SaleRequest, whose reply becomes a SaleResponse. An HTTP error that carries a
 * response is rethrown as an InvalidOperationException whose message is the reply body.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using UniversalCommunicatorClientLibrary.Models;

namespace UniversalCommunicatorClientLibrary;

public interface IUniversalCommunicatorClient
{
    bool OpenZReport();
    bool CloseZReport();
    SaleResponse Sale(SaleRequest request);
}

public class UniversalCommunicatorClient : IUniversalCommunicatorClient
{
    private readonly UniversalCommutatorConfig _config;

    public UniversalCommunicatorClient(UniversalCommutatorConfig config) => _config = config;

    public bool OpenZReport() => TryPost("zreport/open");

    public bool CloseZReport() => TryPost("zreport/close");

    /// <summary>
    /// Nothing is caught here, so a rejected sale throws with the service's own text.
    /// </summary>
    public SaleResponse Sale(SaleRequest request) => JsonConvert.DeserializeObject<SaleResponse>(Post("sale", JsonConvert.SerializeObject(request)));

    private bool TryPost(string path)
    {
        try
        {
            return Post(path, "{}") != null;
        }
        catch
        {
            // Any failure, including the rethrown service error, yields false.
            return false;
        }
    }

    private string Post(string path, string json)
    {
        try
        {
            return new WebClient { BaseAddress = _config.Address, Encoding = Encoding.UTF8 }.UploadString(path, json);
        }
        catch (WebException e) when (e.Response != null)
        {
            throw new InvalidOperationException(new StreamReader(e.Response.GetResponseStream()).ReadToEnd());
        }
    }
}
