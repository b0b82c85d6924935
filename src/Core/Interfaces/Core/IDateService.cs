/*
 * Contract for expanding a date range into days and for testing a booking request against existing
 * bookings for overlap.
 */
using Core.Models;

namespace Core.Interfaces.Core
{
    public interface IDateService
    {
        List<DateOnly> GetDatesBetween(DateOnly startDate, DateOnly endDate);
        public bool CheckOverLappingBookings(BookingRequestModel request, List<BookingModel> bookings);
    }
}
