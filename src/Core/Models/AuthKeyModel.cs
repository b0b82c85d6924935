/*
 * Holds an access key string together with the moment after which it stops being accepted.
 */
using System;

namespace Core.Models
{
    public class AuthKeyModel
    {
        public string Key { get; set; }
        public DateTime ValidTo { get; set; }
    }

}
