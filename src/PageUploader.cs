using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Sends the pieces of the document, then the closing call, to the upload service at the URL in
/// the settings: each is a POST whose query names the token, the kind of the call (1 a piece,
/// 2 the closing call) and the piece's number or the count of pieces, with the piece as its body.
/// </summary>
internal sealed class PageUploader
{
    private static readonly HttpClient client = new HttpClient();
    private readonly string url;
    private string lastError;

    public PageUploader(AppContext context)
    {
        url = context.GetUploadUrl();
    }

    public Task<bool> SendAsync(Guid token, string chunk, int number)
    {
        return PostAsync(string.Format("?token={0}&kind=1&number={1}", token, number), chunk);
    }

    public Task<bool> SendAsync(Guid token, int kind, int count, string chunk)
    {
        return PostAsync(string.Format("?token={0}&kind={1}&count={2}", token, kind, count), chunk);
    }

    /// <summary>
    /// Why the last call failed: the service's answer, or the error that kept the call from it.
    /// </summary>
    public string GetLastError()
    {
        return lastError;
    }

    private async Task<bool> PostAsync(string query, string body)
    {
        try
        {
            using (HttpResponseMessage response = await client.PostAsync(url + query, new StringContent(body, Encoding.UTF8, "text/plain")))
            {
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                lastError = string.Format("{0} answered {1} {2}: {3}", url, (int)response.StatusCode, response.ReasonPhrase, await response.Content.ReadAsStringAsync());
                return false;
            }
        }
        catch (HttpRequestException e)
        {
            lastError = string.Format("{0} could not be reached: {1}", url, e.InnerException != null ? e.InnerException.Message : e.Message);
            return false;
        }
    }
}
