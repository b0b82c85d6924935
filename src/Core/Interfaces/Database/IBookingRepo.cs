/*
 * Storage contract that turns a booking request into a stored booking, lists stored bookings and
 * marks one approved by id.
 */
using Core.Models;

namespace Core.Interfaces.Database
{
    public interface IBookingRepo
    {
        Task<BookingModel> AddNewBookingRequest(BookingRequestModel request);
        Task<List<BookingModel>> GetBookings();
        Task<BookingModel> ApproveBooking(string id);
    }
}
