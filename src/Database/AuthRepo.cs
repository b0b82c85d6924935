/*
 * Stores and looks up authorization keys: a new key is a random GUID string with an expiry chosen
 * by the caller, saved at once, and is later found by that string.
 */
using Core.Interfaces.Database;
using Core.Models;

namespace Database
{
    public class AuthRepo : IAuthRepo
    {
        private readonly BookingContext _context;

        public AuthRepo(BookingContext context)
        {
            _context = context;
        }

        public async Task<AuthKeyModel> CreateNewKey(DateTime validTo)
        {
            var authKey = new AuthKeyModel { Key = Guid.NewGuid().ToString(), ValidTo = validTo };
            _context.AuthKeys.Add(authKey);
            await _context.SaveChangesAsync();
            return authKey;
        }

        public async Task<AuthKeyModel> GetAuthKey(string key)
        {
            // FindAsync returns null when no key matches.
            return await _context.AuthKeys.FindAsync(key);
        }
    }
}
