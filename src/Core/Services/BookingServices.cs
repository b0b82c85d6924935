using Core.Interfaces.Core;
using Core.Models;

namespace Core.Services
{
    public class BookingServices : IBookingService
    {
        private readonly Core.Interfaces.ICalHandler.IICalanderServices _icalServices;
        private readonly EmailServices _emailServices;
        private readonly Core.Interfaces.Database.IBookingRepo _bookingRepo;
        private readonly Core.Interfaces.Core.IDateService _dateService;

        public BookingServices(Core.Interfaces.ICalHandler.IICalanderServices icalServices, EmailServices emailServices, Core.Interfaces.Database.IBookingRepo bookingRepo, Core.Interfaces.Core.IDateService dateService)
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
        var iCalanderBookings = await _icalServices.GetBookingsFromUrl(Environment.GetEnvironmentVariable("AIRBNB_ICAL_URL") ?? "https://www.airbnb.com/calendar/ical/LISTING_ID.ics?s=ICAL_EXPORT_SECRET");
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
        if(allBookings != null && _dateService.CheckOverLappingBookings(bookingRequest, allBookings))
        {
            return null;
        }

        var bookingDb = await _bookingRepo.AddNewBookingRequest(bookingRequest);
        if(bookingDb != null && _emailServices.SendBookingRequest(bookingRequest, bookingDb.Id)){
            return bookingRequest;
        }
        return null;
        
    }
}
}
