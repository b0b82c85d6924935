/*
 * Produces the calendar export: GetIcalFile fetches the merged list of feed and stored bookings
 * through the booking service and hands it to the iCalendar service to render as text. Bookings
 * read from the external feed therefore appear in the export alongside stored ones, and each call
 * fetches the feed again.
 */
using System;
using Core.Interfaces.Core;
using Core.Interfaces.ICalHandler;
using Core.Models;

namespace Core.Services
{
    public class IcsServices
    {
        private readonly IICalanderServices _iCalendarServices;
        private readonly IBookingService _bookingServices;
        
        public IcsServices(IICalanderServices iCalendarServices, IBookingService bookingServices)
        {
            _iCalendarServices = iCalendarServices;
            _bookingServices = bookingServices;
        }

        public async Task<string> GetIcalFile()
        {
            var bookings = await _bookingServices.GetAllBookings();
            return _iCalendarServices.GenerateICalFile(bookings);
        }
    }
}
