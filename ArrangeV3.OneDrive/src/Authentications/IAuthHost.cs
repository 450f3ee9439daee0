/*
 * Supplies an authorization code for a requested scope, awaited asynchronously.
 */
using System.Threading.Tasks;

namespace ArrangeV3.OneDrive.Authentications
{
    public interface IAuthHost
    {
        Task<string> GetAuthCodeAsync(string scope);
    }
}
