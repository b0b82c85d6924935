/*
 * Reads and writes iCalendar data: GetBookingsFromUrl downloads a feed and maps each event to a
 * BookingModel, and GenerateICalFile writes bookings back as calendar text with one all-day event
 * per booking.
 */
using System.Text;
using Core.Interfaces.ICalHandler;
using Core.Models;
using Ical.Net;

namespace ICalHandler
{
    public class ICalanderServices : IICalanderServices
    {
        private readonly HttpClient _httpClient;

        public ICalanderServices(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<List<BookingModel>> GetBookingsFromUrl(string url)
        {
            // GetStringAsync throws on a non-success status, so a failing feed surfaces as an
            // exception.
            var calendar = Calendar.Load(await _httpClient.GetStringAsync(url));
            return calendar.Events.Select(e => new BookingModel
            {
                Id = e.Uid,
                BeginDate = e.DtStart.Date,
                EndDate = e.DtEnd.Date,
                Summary = e.Summary,
                Description = e.Description
            }).ToList();
        }

        public string GenerateICalFile(List<BookingModel> bookings)
        {
            var sb = new StringBuilder();
            // Lines end in CRLF as iCalendar requires; the header must come before the events and
            // END:VCALENDAR must come last.
            sb.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Booking//ICalHandler//EN\r\n");
            AddVEvent(sb, bookings);
            return sb.Append("END:VCALENDAR\r\n").ToString();
        }

        public StringBuilder AddVEvent(StringBuilder sb, List<BookingModel> bookings)
        {
            // One UTC stamp per call, so every event in a file shares the same DTSTAMP.
            var stamp = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            foreach (var booking in bookings)
            {
                sb.Append("BEGIN:VEVENT\r\n")
                    .Append("UID:" + booking.Id + "\r\n")
                    .Append("DTSTAMP:" + stamp + "\r\n")
                    .Append("DTSTART;VALUE=DATE:" + booking.BeginDate.ToString("yyyyMMdd") + "\r\n")
                    .Append("DTEND;VALUE=DATE:" + booking.EndDate.ToString("yyyyMMdd") + "\r\n")
                    .Append("SUMMARY:" + booking.Summary + "\r\n")
                    .Append("END:VEVENT\r\n");
            }
            return sb;
        }
    }
}
