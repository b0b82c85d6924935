/*
 * Checks DateServices directly, without the web host: date ranges include both ends, and a request
 * that shares even one day with an existing booking counts as overlapping.
 */
using Core.Models;
using Core.Services;
using Xunit;

public class DateServicesTests
{
    private readonly DateServices _dateServices = new DateServices();

    [Fact]
    public void GetDatesBetween_CountsBothEnds()
    {
        var dates = _dateServices.GetDatesBetween(new DateOnly(2027, 1, 30), new DateOnly(2027, 2, 2));

        // Four dates, 30 January to 2 February, crossing the month end.
        Assert.Equal(new[] { new DateOnly(2027, 1, 30), new DateOnly(2027, 1, 31), new DateOnly(2027, 2, 1), new DateOnly(2027, 2, 2) }, dates);
    }

    [Fact]
    public void CheckOverLappingBookings_TouchingOverlapsAndDisjointDoesNot()
    {
        var bookings = new List<BookingModel> { new BookingModel { BeginDate = new DateOnly(2027, 1, 4), EndDate = new DateOnly(2027, 1, 8) } };

        // Starts on the existing booking's end day, the 8th, so it overlaps; starting on the 9th
        // does not.
        Assert.True(_dateServices.CheckOverLappingBookings(new BookingRequestModel { BeginDate = new DateTime(2027, 1, 8), EndDate = new DateTime(2027, 1, 10) }, bookings));
        Assert.False(_dateServices.CheckOverLappingBookings(new BookingRequestModel { BeginDate = new DateTime(2027, 1, 9), EndDate = new DateTime(2027, 1, 10) }, bookings));
    }
}
