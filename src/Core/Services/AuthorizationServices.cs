/*
 * Issues and checks access keys: a new key is stored with a six-month expiry and mailed to the
 * admin address, and a presented key is accepted only while its stored expiry has not passed.
 */
using Core.Interfaces.Core;
using Core.Interfaces.Database;
using Core.Models;

namespace Core.Services
{

    public class AuthorizationServices : IAuthorizationServices
    {
        private readonly IAuthRepo _authRepo;
        private readonly EmailServices _emailServices;

        public AuthorizationServices(IAuthRepo authRepo, EmailServices emailServices)
        {
            _authRepo = authRepo;
            _emailServices = emailServices;
        }

        public async Task<bool> Authorize(string key)
        {
            var auth = await _authRepo.GetAuthKey(key);
            // A key the repository does not return counts as unauthorized; the comparison uses
            // local time, so a key is still accepted at the exact instant of ValidTo.
            if(auth != null && auth.ValidTo >= DateTime.Now)
            {
                return true;
            }
            return false;
            
        }

        public async Task<bool> GenerateNewKey()
        {
            var validTo = DateTime.Now.AddMonths(6);
            var key = await _authRepo.CreateNewKey(validTo);
            // True only when both storing and mailing succeed; a key that was stored but whose
            // mail failed still yields false, and nothing here removes it.
            if(key != null && _emailServices.SendAuthKey(key)){
                return true;
            }
            else{
                return false;
            }
        }
    }
}
