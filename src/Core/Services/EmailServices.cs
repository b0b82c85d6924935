/*
 * Sends plain-text notification mails over SMTP: one announcing a booking request with an approval
 * link, one delivering a newly issued access key. Both messages go from and to the same fixed
 * address set in the constructor, and the single SmtpClient built there is shared by both send
 * methods until Dispose releases it. Each send method reports success as a bool and swallows any
 * exception, so callers learn only that sending failed, not why.
 */
using System.Net.Mail;
using Core.Models;

namespace Core.Services
{
    public class EmailServices : IDisposable
    {
        private readonly SmtpClient _smtpClient;
        private readonly string emailSender;
        private readonly string adminEmailReciever;

        public EmailServices()
        {

            adminEmailReciever = "bookings@rental.example";

            emailSender = "bookings@rental.example";
            // Host, port and SSL come from environment variables with defaults; the login user is
            // the sender address and the password comes from SMTP_PASSWORD. A non-numeric
            // SMTP_PORT makes int.Parse throw, so construction fails. SSL stays on unless SMTP_SSL
            // is exactly lowercase false, so False or FALSE still enable it.
            _smtpClient = new SmtpClient
            {
                Host = Environment.GetEnvironmentVariable("SMTP_HOST") ?? "smtp.gmail.com",
                Port = int.Parse(Environment.GetEnvironmentVariable("SMTP_PORT") ?? "587"),
                EnableSsl = Environment.GetEnvironmentVariable("SMTP_SSL") != "false",
                UseDefaultCredentials = false,
                Credentials = new System.Net.NetworkCredential(emailSender, Environment.GetEnvironmentVariable("SMTP_PASSWORD"))
            };
        }

        public bool SendBookingRequest(BookingRequestModel bookingRequest, string id)
        {
            try
            {
                // Sender and recipient are the same configured address, so the admin receives the
                // request, not the guest.
                MailMessage mailMessage = new MailMessage(emailSender, adminEmailReciever);

                mailMessage.Subject = "Bokningsförfrågan Syverex: " + bookingRequest.Name;

                // The body lists the requested dates without time of day, the guest's name, email
                // and message, and a link ending in the id passed in, which BookingServices takes
                // from the stored booking so approval can find it.
                string body = "Bokningsförfrågan mellan datum: " +
                        "\nStartdatum: " + DateOnly.FromDateTime(bookingRequest.BeginDate).ToString() +
                        " " +
                        "\nSlutDatum: " + DateOnly.FromDateTime(bookingRequest.EndDate).ToString() +
                        " " +
                        "\n\nBokningsuppgifter: " +
                        "\nNamn: " + bookingRequest.Name
                        + " " +
                        "\nEmail: " + bookingRequest.Email
                        + " " +
                        "\nMeddelande: " + bookingRequest.Message
                        + " " +
                        "\n\n" +
                        "\n\nKlicka på länken för att godkänna bokning? " +
                        "\nhttps://localhost:7168/api/booking/ApproveBooking?id="+id
                        +
                        "\n\n\nDetta var ett autogenererat medelande.";

                mailMessage.Body = body;

                // Send blocks until the SMTP server accepts or rejects the message; any failure,
                // such as a bad host or wrong credentials, lands in the catch and returns false.
                _smtpClient.Send(mailMessage);

                return true;

            }
            catch (Exception)
            {

                return false;
            }
        }

        public bool SendAuthKey(AuthKeyModel authKey)
        {
            try
            {
                MailMessage mailMessage = new MailMessage(emailSender, adminEmailReciever);

                mailMessage.Subject = "Login Nycker Syverex.example";

                // The key and its expiry are written into the mail as plain text, with ValidTo
                // formatted by the current culture.
                string body =
                         "Nyckel: " +
                         authKey.Key
                          +
                          "\nGiltig fram tills: " +
                          authKey.ValidTo.ToString()
                          +
                          " " +
                          "\n\nKlicka på länken för lägga till nyckel " +
                           "\nhttps://localhost:3000/admin"
                          +
                          " \n\n\nDetta var ett autogenererat medelande.";

                mailMessage.Body = body;

                _smtpClient.Send(mailMessage);

                return true;

            }
            catch (Exception)
            {

                return false;
            }
        }

        public void Dispose()
        {
            // After disposal both send methods fail and, through their catch blocks, return false.
            _smtpClient.Dispose();
        }
    }
}
