namespace Core.Interfaces.Core
{
    public interface IAuthorizationServices
    {
        System.Threading.Tasks.Task<bool> GenerateNewKey();
        System.Threading.Tasks.Task<bool> Authorize(string key);
    }
}
