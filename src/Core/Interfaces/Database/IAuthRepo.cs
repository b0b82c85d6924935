/*
 * Storage contract for access keys: creating one with an expiry and looking one up by its key
 * string.
 */
using Core.Models;

namespace Core.Interfaces.Database
{
    public interface IAuthRepo
    {
        Task<AuthKeyModel> CreateNewKey(DateTime validTo);
        Task<AuthKeyModel> GetAuthKey(string key);
    }
}
