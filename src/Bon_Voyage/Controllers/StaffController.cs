/*
 * Runs the staff area: admin management of deals and guides, a guide's view of assigned tours,
 * guide applications and tour bookings. An OnActionExecuting check sends most requests back to
 * Login unless the session flag set by HomeController is present. Guide actions need the guide
 * flag, and the rest need the admin flag. Signup, AddTempGuide and AddTour are open to visitors.
 * Applications wait in GuideTemps until AcceptGuide copies one into staff or RejectGuide removes
 * it. Inserts that break a SQLite constraint become user messages, while other database errors are
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Bon_Voyage.Models;
using System.Net.Mail;
using System.Data.SQLite;

namespace Bon_Voyage.Controllers
{
    public class StaffController : Controller
    {
        private Database1Entities3 db = new Database1Entities3();

        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            string action = filterContext.ActionDescriptor.ActionName;
            // Picks the required flag from the action name: "Guide" and any name ending in
            // "Password" (ChangePassword, VerifyPassword) need guideSession, and everything else,
            // e.g. "DeleteDeal", needs adminSession.
            string session = action == "Guide" || action.EndsWith("Password") ? "guideSession" : "adminSession";
            // Setting filterContext.Result stops the action from running and redirects instead.
            if (!new[] { "Signup", "AddTempGuide", "AddTour" }.Contains(action) && Session[session] == null)
                filterContext.Result = RedirectToAction("Login", "Home");
        }

        public ActionResult Admin()
        {
            // An ExpandoObject lets one view model carry two lists: every deal, and every staff
            // member except admin.
            dynamic dyn = new System.Dynamic.ExpandoObject();
            dyn.Deal = db.Deals.ToList();
            dyn.staff = db.staffs.Where(n => n.username != "admin").ToList();
            return View(dyn);
        }

        public ActionResult Guide()//for guide login
        {
            // Peek reads guideCity without marking it for removal, so it survives past this
            // request; the value is put there by HomeController's VerifyLogin or ForgotPassword.
            string dest = TempData.Peek("guideCity").ToString();
            // Lists tours going to the guide's city that asked for a guide, which AddTour records
            // with guide set to exactly "guide".
            List<Tour> t = db.Tours.Where(n => n.destination.Equals(dest) && n.guide.Equals("guide")).ToList();
            return View(t);
        }

        public ActionResult MgDeals()
        {
            return View();
        }

        [HttpPost]
        public async Task<ActionResult> MgDeals(Deal d)
        {
            try
            {
                db.Deals.Add(d);
                await db.SaveChangesAsync();
            }
            catch (System.Data.Entity.Infrastructure.DbUpdateException ex)
            {
                // The SQLite error sits two levels inside the EF exception; a constraint failure,
                // such as a duplicate key, becomes a message on the same view, and any other error
                // is rethrown.
                if (ex.InnerException.InnerException is SQLiteException sqlEx)
                {
                    if (sqlEx.ResultCode == SQLiteErrorCode.Constraint)
                    {
                        ViewBag.message = "Error! Data Duplication";
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }

            return View();
        }



        /// <summary>
        /// Turns a pending application into a staff account.
        /// </summary>
        public async Task<ActionResult> AcceptGuide(string uname, string city, string password, string phone, string question, string answer)
        {
            try
            {
                staff s = new staff()
                {
                    username = uname,
                    phone = phone,
                    city = city,
                    password = password,
                    question = question,
                    answer = answer
                };
                db.staffs.Add(s);
                // The staff row is saved before the pending entry is removed, so if the insert
                // fails the application stays in GuideTemps.
                await db.SaveChangesAsync();

                // Find looks up GuideTemps by key using uname.
                GuideTemp g = db.GuideTemps.Find(uname);
                db.GuideTemps.Remove(g);
                db.SaveChanges();
            }
            catch (System.Data.Entity.Infrastructure.DbUpdateException ex)
            {

                if (ex.InnerException.InnerException is SQLiteException sqlEx)
                {
                    if (sqlEx.ResultCode == SQLiteErrorCode.Constraint)
                    {
                        // A constraint failure writes an alert script into the response, and the
                        // action still goes on to the redirect below.
                        Response.Write("<script>alert('Error! Data Duplication')</script>");
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }

            }

            return RedirectToAction("MgGuides", "Staff");
        }

        public ActionResult RejectGuide(string uname)
        {
            GuideTemp g = db.GuideTemps.Find(uname);
            db.GuideTemps.Remove(g);
            db.SaveChanges();

            return RedirectToAction("MgGuides", "Staff");
        }

        public ActionResult MgGuides()
        {
            List<GuideTemp> g = db.GuideTemps.ToList();
            return View(g);
        }

        public ActionResult DeleteGuide()
        {
            string name = Request["name1"];
            // Stops the admin account from being removed before any lookup happens.
            if (name == "admin")
            {
                TempData["message"] = "Cannot Delete Admin";
                return RedirectToAction("MgGuides", "Staff");
            }
            // Find uses the key, so the name must match exactly; the outcome is passed in TempData
            // because the action ends in a redirect.
            staff s = db.staffs.Find(name);

            if (s == null)
            {
                TempData["message"] = "Invalid Guide Name";
            }
            else
            {
                db.staffs.Remove(s);
                db.SaveChanges();
                TempData["message"] = "Guide Removed";
            }

            return RedirectToAction("MgGuides", "Staff");
        }

        public ActionResult DeleteDeal()
        {
            string name = Request["name1"];
            // Deals are looked up by their name key.
            Deal d = db.Deals.Find(name);

            if (d == null)
            {
                TempData["message"] = "Invalid Deal Name";
            }
            else
            {
                TempData["message"] = "Deal Removed!";
                db.Deals.Remove(d);
                db.SaveChanges();
            }

            return RedirectToAction("MgDeals", "Staff");
        }

        public ActionResult Signup()
        {
            return View();
        }



        public ActionResult Search(Deal d = null)
        {
            // Returns the deal whose key equals the submitted name, or a null model when none
            // matches.
            Deal dp = db.Deals.Find(d.name);
            return View(dp);
        }

        public async Task<ActionResult> AddTempGuide(GuideTemp g)
        {
            try
            {
                db.GuideTemps.Add(g);
                await db.SaveChangesAsync();
            }
            catch (System.Data.Entity.Infrastructure.DbUpdateException ex)
            {

                if (ex.InnerException.InnerException is SQLiteException sqlEx)
                {
                    if (sqlEx.ResultCode == SQLiteErrorCode.Constraint)
                    {

                        // A constraint failure on insert means an application with this username
                        // already exists.
                        TempData["message"] = "This username is taken. Try again!";
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }

            }

            // The default message is written only when the catch block has not already set the
            // duplicate-name message.
            if (TempData["message"] == null)
            {
                TempData["message"] = "We will let you know if you get selected.";
            }

            return RedirectToAction("Index", "Home");
        }


        public ActionResult AddTour()
        {
            Tour t = new Tour()
            {
                Id = 1,
                name = Request["name"],
                email = Request["email"],
                passport = Request["passport"],
                phone = Request["phone"],
                country = Request["country"],
                city = Request["city"],
                destination = Request["destination"],
                level = Request["level"],
                adults = Request["adults"],
                duration = Request["stay"],
                departure = Request["departure"],
                guide = Request["guide"],
                price = Request["price"],
            };

            // Each check below writes the error into cookies for the referring page and then
            // redirects back to it, or to "/" when there is no referrer; Response.Redirect with
            // one argument ends the response, so the rest of the action does not run.
            if (t.city == t.destination)
            {
                Response.Cookies["errorCount"].Value = "1";
                Response.Cookies["error"].Value = "Error! Source and destination cannot be same.";
                Response.Redirect(Request.UrlReferrer?.ToString() ?? "/");

            }
            // adults must parse as an integer: "10" passes, "12" is rejected, and text that is not
            // a number throws.
            if (Int32.Parse(t.adults) > 10)
            {
                Response.Cookies["errorCount"].Value = "1";
                Response.Cookies["error"].Value = "Error! No. of persons is exceeding the limit.";
                Response.Redirect(Request.UrlReferrer?.ToString() ?? "/");

            }
            // The departure must be later than the current moment, so a date given as today, read
            // as midnight, is rejected.
            if (DateTime.Parse(t.departure) <= DateTime.Now)
            {
                Response.Cookies["errorCount"].Value = "1";
                Response.Cookies["error"].Value = "Error! Invalid departure date.";
                Response.Redirect(Request.UrlReferrer?.ToString() ?? "/");

            }
            // Any value other than exactly "guide" counts as no guide and is stored as an empty
            // string.
            if (t.guide != "guide")
            {
                TempData["message"] = "We wish you a good trip. BON VOYAGE!!";
                t.guide = "";
            }

            if (t.guide == "guide")
            {
                // Takes the first staff member whose home city equals the destination.
                staff s = db.staffs.FirstOrDefault(n => n.city.Equals(t.destination));
                if (s != null)
                {
                    TempData["guideInfo"] = "Guide Info";
                    TempData["guideName"] = "Name : " + s.username;
                    TempData["guidePhone"] = "Phone : " + s.phone;

                }
                else
                {
                    TempData["message"] = "Sorry. No guide available in this city.";
                    //refunding money
                    t.price = (Int32.Parse(t.price) - 650).ToString();
                }
            }

            db.Tours.Add(t);
            db.SaveChanges();



            return RedirectToAction("Index", "Home");
        }
        public ActionResult ChangePassword()
        {
            return View();
        }

        public ActionResult VerifyPassword()
        {
            // The username comes from the session set at guide sign-in or recovery, not from the
            // request, so only that account's password changes.
            string uname = Session["guideName"].ToString();
            string newPass = Request["newPass"];
            staff s = db.staffs.Find(uname);
            s.password = newPass;
            db.SaveChanges();
            // Reports success as JSON and does not render a view.
            return Json(new { status = true, msg = "password changed" }, JsonRequestBehavior.AllowGet);
        }



    }
}
