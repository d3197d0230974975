// Stand-in for ModernHttpClient: the phone's native HTTP stack. Here it is the framework's own handler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
