/*
 * Exposes counties through Web API actions. Single reads, updates, creates and deletes go through
 * one Entity Framework context, created with the controller and disposed with it. The list action
 * instead returns three counties built in memory. Writes check model state first and answer 400,
 * 404, 201 or 204 depending on the outcome.
 */
namespace JSONPTest.Controllers
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Web.Http;
    using System.Web.Http.Description;
    using JSONPTest;
    using System.Collections.Generic;

    public class CountiesController : ApiController
    {
        /// <summary>
        /// Shared by every action of this controller instance and released in Dispose.
        /// </summary>
        private CountyContext db = new CountyContext();

        public IQueryable<County> GetCounties()
        {
            List<County> counties = new List<County>();
            County c = new County();
            c.CountyName = "Shawnee";
            c.ID = 1;
            counties.Add(c);

            c = new County();
            c.ID = 2;
            c.CountyName = "Allen";
            counties.Add(c);

            c = new County();
            c.ID = 3;
            c.CountyName = "Johnson";
            counties.Add(c);

            // The list is fixed at IDs 1 to 3 and does not reflect what is stored in the database.
            return counties.AsQueryable<County>();
        }

        [ResponseType(typeof(County))]
        public async Task<IHttpActionResult> GetCounty(int id)
        {
            County county = await db.Counties.FindAsync(id);
            if (county == null)
            {
                return NotFound();
            }

            return Ok(county);
        }

        [ResponseType(typeof(void))]
        public async Task<IHttpActionResult> PutCounty(int id, County county)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The route id must equal the body's ID. For example, PUT api/counties/2 with ID 3
            // returns 400.
            if (id != county.ID)
            {
                return BadRequest();
            }

            // Marking the detached entity Modified lets SaveChanges write every property without
            // loading the row first.
            db.Entry(county).State = EntityState.Modified;

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure on a row that no longer exists becomes 404. Any other
                // concurrency failure is rethrown.
                if (!CountyExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }
             
            return StatusCode(HttpStatusCode.NoContent);
        }

        [ResponseType(typeof(County))]
        public async Task<IHttpActionResult> PostCounty(County county)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
             
            db.Counties.Add(county);
            await db.SaveChangesAsync();

            // Builds the Location header from the DefaultApi route, using the ID read after
            // saving.
            return CreatedAtRoute("DefaultApi", new { id = county.ID }, county);
        }

        [ResponseType(typeof(County))]
        public async Task<IHttpActionResult> DeleteCounty(int id)
        {
            County county = await db.Counties.FindAsync(id);
            if (county == null)
            {
                return NotFound();
            }
             
            db.Counties.Remove(county);
            await db.SaveChangesAsync();

            return Ok(county);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CountyExists(int id)
        {
            // Queries the database directly rather than the in-memory list used by GetCounties.
            return db.Counties.Count(e => e.ID == id) > 0;
        }
    }
}
