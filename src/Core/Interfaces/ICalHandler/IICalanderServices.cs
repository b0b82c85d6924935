/*
 * Contract for reading bookings from an iCalendar feed URL and writing bookings out as iCalendar
 * text, with AddVEvent appending event entries to a given builder.
 */
using Core.Models;
using System.Text;

namespace Core.Interfaces.ICalHandler
{
    public interface IICalanderServices
    {
        public Task<List<BookingModel>> GetBookingsFromUrl(string url);
        public string GenerateICalFile(List<BookingModel> bookings);

       public StringBuilder AddVEvent(StringBuilder sb, List<BookingModel> bookings);
    }
}
