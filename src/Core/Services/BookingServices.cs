/*
 * Combines bookings from an external iCalendar feed with stored ones and uses that combined list
 * to decide whether a new request may be stored. RequestBooking calls GetAllBookings, checks
 * overlap through the date service, stores the request, then mails an approval link carrying the
 * stored booking's id; ApproveBooking later acts on that same id. Rejections and failed steps come
 * back to the caller as null.
 */
using Core.Interfaces.Core;
using Core.Interfaces.Database;
using Core.Interfaces.ICalHandler;
using Core.Models;

namespace Core.Services
{
    public class BookingServices : IBookingService
    {
        private readonly IICalanderServices _icalServices;
        private readonly EmailServices _emailServices;
        private readonly IBookingRepo _bookingRepo;
        private readonly IDateService _dateService;

        public BookingServices(IICalanderServices icalServices, EmailServices emailServices, IBookingRepo bookingRepo, IDateService dateService)
    {
        _icalServices = icalServices;
        _emailServices = emailServices;
        _bookingRepo = bookingRepo;
        _dateService = dateService;
    }

    public async Task<BookingModel> ApproveBooking(string id)
    {
        var approvedBooking = await _bookingRepo.ApproveBooking(id);
        if(approvedBooking != null)
        {
           return approvedBooking; 
        }
        return null;
    }

        public Task<BookingModel> CreateBooking(BookingModel booking)
        {
            throw new NotSupportedException();
        }

    public async Task<List<BookingModel>> GetAllBookings()
    {
        List<BookingModel> bookings = new List<BookingModel>();
        // The feed URL comes from the AIRBNB_ICAL_URL environment variable, with a built-in
        // fallback when it is unset; feed bookings come first in the result, then stored ones.
        var iCalanderBookings = await _icalServices.GetBookingsFromUrl(Environment.GetEnvironmentVariable("AIRBNB_ICAL_URL") ?? "https://www.airbnb.com/calendar/ical/LISTING_ID.ics?s=ICAL_EXPORT_SECRET");
        // A null or empty result from either source contributes nothing, so the method returns an
        // empty list rather than null when both are empty.
        if(iCalanderBookings != null && iCalanderBookings.Count > 0){
            bookings.AddRange(iCalanderBookings);
        }

        var dbBookings = await _bookingRepo.GetBookings();
        if(dbBookings != null && dbBookings.Count > 0){
            bookings.AddRange(dbBookings);
        }
        return bookings;
    }

    public async Task<BookingRequestModel> RequestBooking(BookingRequestModel bookingRequest)
    {
        var allBookings = await GetAllBookings();
        // Any overlap with feed or stored bookings rejects the request with null before anything
        // is stored.
        if(allBookings != null && _dateService.CheckOverLappingBookings(bookingRequest, allBookings))
        {
            return null;
        }

        var bookingDb = await _bookingRepo.AddNewBookingRequest(bookingRequest);
        // Null here means the store or the mail step failed; a request that was stored but whose
        // notification mail failed stays stored while the caller still gets null.
        if(bookingDb != null && _emailServices.SendBookingRequest(bookingRequest, bookingDb.Id)){
            return bookingRequest;
        }
        return null;
        
    }
}
}
