/*
 * Serves the public pages of the site and staff sign-in from a database context created for each
 * controller instance. The destination actions each list the deals stored for one fixed country.
 * VerifyLogin and ForgotPassword check submitted values against the staff table and then set the
 * session, cookie and TempData entries that StaffController reads. VerifyLogin also decides
 * between the admin and guide areas. Contact mails visitor feedback through SmtpClient and reports
 * the outcome as JSON. LogOut clears both role flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Bon_Voyage.Models;
using System.Net.Mail;
using System.Net;

namespace Bon_Voyage.Controllers
{
    public class HomeController : Controller
    {
        private Database1Entities3 db = new Database1Entities3();
        /// <summary>
        /// Plain landing page with no model.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Each destination action filters Deals by an exact country string and passes the list to
        /// its own view; a deal stored as "france" or "South Africa" would not appear.
        /// </summary>
        public ActionResult France()
        {
            List<Deal> d = db.Deals.Where(n => n.country.Equals("France")).ToList();

            return View(d);
        }

        public ActionResult Australia()
        {
            List<Deal> d = db.Deals.Where(n => n.country.Equals("Australia")).ToList();

            return View(d);
        }

        public ActionResult Brazil()
        {
            List<Deal> d = db.Deals.Where(n => n.country.Equals("Brazil")).ToList();

            return View(d);
        }

        public ActionResult Hawaii()
        {
            List<Deal> d = db.Deals.Where(n => n.country.Equals("Hawaii")).ToList();

            return View(d);
        }

        public ActionResult Indonesia()
        {
            List<Deal> d = db.Deals.Where(n => n.country.Equals("Indonesia")).ToList();

            return View(d);
        }

        public ActionResult Italy()
        {
            List<Deal> d = db.Deals.Where(n => n.country.Equals("Italy")).ToList();

            return View(d);
        }

        public ActionResult Pakistan()
        {
            List<Deal> d = db.Deals.Where(n => n.country.Equals("Pakistan")).ToList();

            return View(d);
        }

        public ActionResult SouthAfrica()
        {
            // The stored country value has to be "SouthAfrica" with no space to match here.
            List<Deal> d = db.Deals.Where(n => n.country.Equals("SouthAfrica")).ToList();

            return View(d);
        }

        public ActionResult Login()
        {
            return View();
        }

        public ActionResult VerifyLogin()
        {
            String user = Request["name"];
            String pass = Request["password"];

            // Sign-in succeeds only when a staff row has both this username and this password; on
            // no match, q is null.
            staff q = db.staffs.FirstOrDefault(n => n.username.Equals(user) && n.password.Equals(pass));

            if (q != null)
            {
                // The role comes from the submitted username alone: only "admin" reaches the admin
                // area, and every other valid staff member is treated as a guide.
                if (user == "admin")
                {
                    // Only one of the two role flags is set at a time, because StaffController's
                    // filter grants access by which flag is non-null.
                    Session["adminSession"] = "Admin Session";
                    Session["guideSession"] = null; 
                    return RedirectToAction("Admin", "Staff");
                    
                }
                else
                {
                    
                    Response.Cookies["guideName"].Value = q.username;
                    Session["guideName"] = q.username;
                    TempData["guideName"] = q.username;
                    // StaffController.Guide reads guideCity with Peek to choose the tours shown to
                    // this guide.
                    TempData["guideCity"] = q.city;
                    Session["adminSession"] = null;
                    Session["guideSession"] = "Guide Session";
                    return RedirectToAction("Guide", "Staff");

                }
            }
            else
            {
                return RedirectToAction("Login", "Home");
            }


        }

        /// <summary>
        /// Builds the form model straight from the request values, without looking anything up in
        /// the database.
        /// </summary>
        public ActionResult Form(String name, String duration, String price)
        {
            DealInfo d= new DealInfo()
            {
                name = name,
                duration = duration,
                price = price
            };
            return View(d);
        }

        public ActionResult Contact()
        {
            String name = Request["name"];
            String email = Request["email"];
            String subject = Request["subject"];
            String comment = Request["comment"];

            
            // The sender's name goes first in the body, e.g. name "Ana" with comment "Hi" gives
            // "Name: Ana", a blank line, then "Hi".
            string message = "Name: "+name+"\n\n"+comment;




            try
            {
                MailAddress toAddress = new MailAddress("feedback@travel.example", "Bon");
                MailAddress fromAddress = new MailAddress("feedback@travel.example", "Bon");

                // With no arguments, SmtpClient takes its host and credentials from the
                // application's mail settings.
                SmtpClient smtp = new SmtpClient();
                using (var msg = new MailMessage(fromAddress, toAddress)
                { Subject = subject, Body = message })
                {
                    smtp.Send(msg);
                }

                ViewBag.status = "Feedback sent";
                // The caller gets a JSON status rather than a page, with true on success.
                return Json(new { status = true, msg = "Message sent" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception )
            {
                ViewBag.status = "Error : Mail not sent";
                return Json(new { status = false, msg = "Error : Mail not sent" }, JsonRequestBehavior.AllowGet);

            }


        }

        public ActionResult Forgot()
        {
            return View();
        }



        public ActionResult ForgotPassword()
        {
            String uname = Request["name"];
            String question = Request["question"];
            String ans = Request["answer"];


            // Recovery needs username, security question and answer all to match one staff row.
            staff q = db.staffs.FirstOrDefault(n => n.username.Equals(uname) && n.question.Equals(question) && n.answer.Equals(ans));

            if (q != null)
            {
    
                    // A successful answer sets the same guide state as VerifyLogin, so the
                    // guide-only ChangePassword page lets the user in.
                    Response.Cookies["guideName"].Value = q.username;
                    Session["guideName"] = q.username;
                    TempData["guideName"] = q.username;
                    TempData["guideCity"] = q.city;
                    Session["adminSession"] = null;
                    Session["guideSession"] = "Guide Session";
                    return RedirectToAction("ChangePassword", "Staff");

            }
            else
            {
                return RedirectToAction("Login", "Home");
            }


        }

        public ActionResult LogOut()
        {
            // Clearing both flags is enough for StaffController's filter to send later requests
            // back to Login.
            Session["adminSession"] = null;
            Session["guideSession"] = null;
            return RedirectToAction("Login", "Home");
        }
    }
    /// <summary>
    /// Carries the name, duration and price strings from the request to the Form view.
    /// </summary>
    public class DealInfo
    {
        public string name { get; set; }
        public string duration { get; set; }
        public string price { get; set; }
    }
}
