/*
 * Contract for listing all bookings and for creating, requesting and approving bookings by id.
 */
using Core.Models;

namespace Core.Interfaces.Core
{
    public interface IBookingService
    {
        public Task<List<BookingModel>> GetAllBookings();
        public Task<BookingModel> CreateBooking(BookingModel booking);
        public Task<BookingRequestModel> RequestBooking(BookingRequestModel bookingRequest);

        public Task<BookingModel> ApproveBooking(string id);
    }
}
