using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace VelleRix.CD.Web.Admin
{
    /// <summary>
    /// The captcha. A form makes a code with GenerateRandomCode and keeps it in the Session
    /// "AreYouHuman"; its image points at this handler, which draws the code from that session
    /// as a PNG picture.
    /// </summary>
    public class CaptchaImage : IHttpHandler, IReadOnlySessionState
    {
        const string Digits = "0123456789";
        static readonly Random random = new Random();

        /// <summary>A new code of four digits.</summary>
        public static string GenerateRandomCode()
        {
            char[] code = new char[4];
            lock (random)
            {
                for (int i = 0; i < code.Length; i++)
                    code[i] = Digits[random.Next(Digits.Length)];
            }
            return new string(code);
        }

        public bool IsReusable
        {
            get { return true; }
        }

        /// <summary>Draws the code of the session's "AreYouHuman", with a few noise lines.</summary>
        public void ProcessRequest(HttpContext context)
        {
            object stored = context.Session["AreYouHuman"];
            string code = stored == null ? "" : stored.ToString();

            using (Bitmap bitmap = new Bitmap(80, 30))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold, GraphicsUnit.Pixel))
            using (MemoryStream stream = new MemoryStream())
            {
                g.Clear(Color.White);
                lock (random)
                {
                    for (int i = 0; i < 6; i++)
                        g.DrawLine(Pens.Silver, random.Next(80), random.Next(30), random.Next(80), random.Next(30));
                }
                g.DrawString(code, font, Brushes.DarkBlue, 8, 5);
                bitmap.Save(stream, ImageFormat.Png);

                context.Response.ContentType = "image/png";
                context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                stream.WriteTo(context.Response.OutputStream);
            }
        }
    }
}
