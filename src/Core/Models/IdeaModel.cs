/*
 * Message record whose Id and Date are filled in at construction, with Date in local time.
 */
using System;

namespace Core.Models
{
    public class IdeaModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public DateTime Date { get; set; } = DateTime.Now;
        public string Message { get; set; }
    }
}
