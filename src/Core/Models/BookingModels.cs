/*
 * Two booking shapes: the stored or imported booking with whole-day dates, and the incoming
 * request whose dates carry a time part that callers drop with DateOnly.FromDateTime.
 */
using System;

namespace Core.Models
{
    public class BookingModel
    {
        /// <summary>
        /// Each new instance gets a fresh GUID string unless Id is set afterwards.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string FullName { get; set; }
        public string Email { get; set; }
        public DateOnly BeginDate { get; set; }
        public DateOnly EndDate { get; set; }
        public string Description { get; set; }
        public string Summary { get; set; }
    }
    public class BookingRequestModel
{
    public DateTime BeginDate { get; set; }
    public DateTime EndDate { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string Message { get; set; }
}
}
