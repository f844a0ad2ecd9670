/* Stand-in for System.Data.SQLite's native SQLite.Interop, served for linux-x64 only: the "_interop" entry points
   that the site calls, over libsqlite3, which serves the others (see build.sh). */
#include <sqlite3.h>
#include <string.h>

#define TEXT(f) const char *sqlite3_##f##_interop(sqlite3_stmt *stmt, int i, int *len) \
    { const char *p = sqlite3_##f(stmt, i); *len = p ? strlen(p) : 0; return p; }
TEXT(column_name) TEXT(column_decltype) TEXT(bind_parameter_name)

const char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int i, int *len)
{ const char *p = (const char *)sqlite3_column_text(stmt, i); *len = sqlite3_column_bytes(stmt, i); return p; }
const char *sqlite3_errmsg_interop(sqlite3 *db, int *len) { const char *p = sqlite3_errmsg(db); *len = strlen(p); return p; }

/* Called by the EF6 provider's SQL. */
static void last_rows_affected(sqlite3_context *ctx, int n, sqlite3_value **args)
{ sqlite3_result_int(ctx, sqlite3_changes(sqlite3_context_db_handle(ctx))); }
int sqlite3_open_interop(const char *file, const char *vfs, int flags, int extFuncs, sqlite3 **db)
{
    int rc = sqlite3_open_v2(file, db, flags, vfs);
    if (rc == SQLITE_OK && extFuncs) rc = sqlite3_create_function(*db, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected, 0, 0);
    return rc;
}
int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int n, sqlite3_stmt **stmt, const char **tail, int *len)
{ *tail = 0; int rc = sqlite3_prepare_v2(db, sql, n, stmt, tail); *len = *tail ? strlen(*tail) : 0; return rc; }
int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }
int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }
int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }
