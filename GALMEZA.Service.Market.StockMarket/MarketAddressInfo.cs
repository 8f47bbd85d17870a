/*
 * Plain classes shaped for Json.NET to read a reply that nests a quote configuration under
 * data.hqConfig, with its endpoints, each endpoint's servers and each server's urls, beside a
 * status block.
 */
using System.Collections.Generic;

public class MarketAddress
{
    public Data data { get; set; }

    /// <summary>
    /// Maps the JSON key ro onto Reply; every other property is matched by its own name.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("ro")]
    public Response Reply { get; set; }
}

public class Response
{
    public string respCode { get; set; }

    public string respMsg { get; set; }

    public string sid { get; set; }

    public long respTime { get; set; }

    /// <summary>
    /// Free-form values; Json.NET fills nested objects here as JObject and arrays as JArray.
    /// </summary>
    public Dictionary<string, object> result { get; set; }

    public bool ok { get; set; }
}

public class Data
{
    public HqConfig hqConfig { get; set; }
}

public class HqConfig
{
    public string areaCode { get; set; }

    public string siteCode { get; set; }

    public string siteName { get; set; }

    /// <summary>
    /// Kept in the order the JSON lists them; each endpoint carries its own priority value.
    /// </summary>
    public List<ClientEndpoint> clientEndpointList { get; set; }
}

public class ClientEndpoint
{
    public int endpointId { get; set; }

    public int siteId { get; set; }

    public string endpointName { get; set; }

    public string endpointCode { get; set; }

    public int priority { get; set; }

    public string remark { get; set; }

    public long delayTime { get; set; }

    public List<Server> serverList { get; set; }
}

public class Server
{
    public string serverCode { get; set; }

    public List<Url> urls { get; set; }
}

public class Url
{
    public string host { get; set; }

    public string port { get; set; }

    public string url { get; set; }

    public string ip { get; set; }

    public string domain { get; set; }
}
