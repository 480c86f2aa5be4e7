using System;
using System.Threading.Tasks;

/// <summary>
/// Sends the pieces of the document, then the closing call, to the upload service.
/// </summary>
internal sealed class PageUploader
{
    public PageUploader(AppContext context)
    {
        throw new NotImplementedException("upload");
    }

    public Task<bool> SendAsync(Guid token, string chunk, int number)
    {
        throw new NotImplementedException("upload");
    }

    public Task<bool> SendAsync(Guid token, int kind, int count, string chunk)
    {
        throw new NotImplementedException("upload");
    }

    public string GetLastError()
    {
        throw new NotImplementedException("upload");
    }
}
