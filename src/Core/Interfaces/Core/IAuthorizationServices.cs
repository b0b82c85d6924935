/*
 * Contract for issuing time-limited access keys and for checking whether a presented key is still
 * accepted.
 */
namespace Core.Interfaces.Core
{
    public interface IAuthorizationServices
    {
        Task<bool> GenerateNewKey();
        Task<bool> Authorize(string key);
    }
}
