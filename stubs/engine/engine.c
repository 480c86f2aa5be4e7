/*
 * Stand-in for the accounting engine's native library. LibraryLoader loads it and calls its entry
 * points: EngineCall64/EngineRelease64 in a 64-bit process, EngineCall/EngineRelease in a 32-bit
 * one. A call is a frame that BinaryRecordWriter builds: its length (4 bytes), two 16-byte blocks,
 * the call's name, then its arguments. The answer is a frame of its own: its length, a status
 * (0, or an error with its message), then what the call gives back. Each call is run on SQLite,
 * over the database that the "Open" call names: a database file, or a .sql script run into a new
 * database in memory (seed.sql beside this file).
 */
#include <sqlite3.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    const unsigned char *at, *end;
} reader;

typedef struct {
    unsigned char *data;
    size_t length, capacity;
} buffer;

static sqlite3 *db;
static char *stored_text;

static uint32_t read_u32(reader *r)
{
    uint32_t value = 0;
    if (r->at + 4 <= r->end)
        value = r->at[0] | (r->at[1] << 8) | (r->at[2] << 16) | ((uint32_t)r->at[3] << 24);
    r->at += 4;
    return value;
}

/* A string is its UTF-8 length, then its bytes; the caller frees the result. */
static char *read_text(reader *r)
{
    uint32_t length = read_u32(r);
    char *text = malloc(length + 1);
    if (r->at + length <= r->end)
        memcpy(text, r->at, length);
    else
        length = 0;
    text[length] = 0;
    r->at += length;
    return text;
}

static void put(buffer *b, const void *data, size_t length)
{
    if (b->length + length > b->capacity) {
        b->capacity = (b->length + length) * 2 + 64;
        b->data = realloc(b->data, b->capacity);
    }
    memcpy(b->data + b->length, data, length);
    b->length += length;
}

static void put_u32(buffer *b, uint32_t value)
{
    unsigned char bytes[4] = {value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF, value >> 24};
    put(b, bytes, 4);
}

static void put_text(buffer *b, const char *text)
{
    size_t length = text ? strlen(text) : 0;
    put_u32(b, (uint32_t)length);
    put(b, text, length);
}

static void put_char(buffer *b, char c)
{
    put(b, &c, 1);
}

static void put_string(buffer *b, const char *text)
{
    put(b, text, strlen(text));
}

/* An identifier in double quotes, its own quotes doubled. */
static void put_name(buffer *sql, const char *name)
{
    put_char(sql, '"');
    for (; *name; name++) {
        if (*name == '"')
            put_char(sql, '"');
        put_char(sql, *name);
    }
    put_char(sql, '"');
}

/* A value: its kind (0 null, 1 text, 2 integer), then its text unless null. */
typedef struct {
    char *column;
    int kind;
    char *text;
} value;

static void read_value(reader *r, value *v)
{
    v->kind = (int)read_u32(r);
    v->text = v->kind ? read_text(r) : NULL;
}

static void bind(sqlite3_stmt *statement, int index, const value *v)
{
    if (v->kind == 0)
        sqlite3_bind_null(statement, index);
    else if (v->kind == 2)
        sqlite3_bind_int64(statement, index, strtoll(v->text, NULL, 10));
    else
        sqlite3_bind_text(statement, index, v->text, -1, SQLITE_TRANSIENT);
}

typedef struct {
    char *where;
    uint32_t count;
    value *values;
} filters;

/* Filters: the condition texts already joined, then the column values to compare. */
static void read_filters(reader *r, filters *f)
{
    f->where = read_text(r);
    f->count = read_u32(r);
    f->values = calloc(f->count + 1, sizeof(value));
    for (uint32_t i = 0; i < f->count; i++) {
        f->values[i].column = read_text(r);
        read_u32(r); /* the operator: only Equal is known */
        read_value(r, &f->values[i]);
    }
}

static void put_where(buffer *sql, const filters *f)
{
    int first = 1;
    if (*f->where) {
        put_string(sql, " WHERE ");
        put_string(sql, f->where);
        first = 0;
    }
    for (uint32_t i = 0; i < f->count; i++) {
        put_string(sql, first ? " WHERE " : " AND ");
        put_name(sql, f->values[i].column);
        put_string(sql, " = ?");
        first = 0;
    }
}

static void free_values(value *values, uint32_t count)
{
    for (uint32_t i = 0; i < count; i++) {
        free(values[i].column);
        free(values[i].text);
    }
    free(values);
}

static void free_filters(filters *f)
{
    free(f->where);
    free_values(f->values, f->count);
}

/* Entries: the columns to write with their values. */
static value *read_entries(reader *r, uint32_t *count)
{
    *count = read_u32(r);
    value *entries = calloc(*count + 1, sizeof(value));
    for (uint32_t i = 0; i < *count; i++) {
        entries[i].column = read_text(r);
        read_value(r, &entries[i]);
    }
    return entries;
}

static sqlite3_stmt *prepare(buffer *sql, buffer *answer)
{
    sqlite3_stmt *statement = NULL;
    put_char(sql, 0);
    if (!db)
        put_u32(answer, 1), put_text(answer, "no database is open");
    else if (sqlite3_prepare_v2(db, (const char *)sql->data, -1, &statement, NULL) != SQLITE_OK)
        put_u32(answer, 1), put_text(answer, sqlite3_errmsg(db));
    free(sql->data);
    return statement;
}

static void run_changes(sqlite3_stmt *statement, buffer *answer)
{
    if (sqlite3_step(statement) == SQLITE_DONE) {
        put_u32(answer, 0);
        put_u32(answer, (uint32_t)sqlite3_changes(db));
    } else {
        put_u32(answer, 1);
        put_text(answer, sqlite3_errmsg(db));
    }
    sqlite3_finalize(statement);
}

static void call_open(reader *r, buffer *answer)
{
    char *path = read_text(r);
    size_t length = strlen(path);
    int failed;
    if (db)
        sqlite3_close(db), db = NULL;
    if (length > 4 && strcmp(path + length - 4, ".sql") == 0) {
        failed = sqlite3_open(":memory:", &db) != SQLITE_OK;
        FILE *file = fopen(path, "rb");
        if (!failed && file) {
            fseek(file, 0, SEEK_END);
            long size = ftell(file);
            fseek(file, 0, SEEK_SET);
            char *script = calloc(size + 1, 1);
            failed = fread(script, 1, size, file) != (size_t)size
                || sqlite3_exec(db, script, NULL, NULL, NULL) != SQLITE_OK;
            free(script);
        }
        failed = failed || !file;
        if (file)
            fclose(file);
    } else {
        failed = sqlite3_open(path, &db) != SQLITE_OK;
    }
    if (failed) {
        put_u32(answer, 1);
        put_text(answer, db ? sqlite3_errmsg(db) : path);
    } else {
        put_u32(answer, 0);
    }
    free(path);
}

/*
 * A query's source: the composite model of that name when the database's Models table holds one
 * (its Source: tables joined under aliases, as a FROM clause), or else the table of that name.
 */
static void put_source(buffer *sql, const char *table)
{
    sqlite3_stmt *statement = NULL;
    int found = 0;
    if (db && sqlite3_prepare_v2(db, "SELECT Source FROM Models WHERE Name = ?", -1, &statement, NULL) == SQLITE_OK) {
        sqlite3_bind_text(statement, 1, table, -1, SQLITE_TRANSIENT);
        if (sqlite3_step(statement) == SQLITE_ROW) {
            put_string(sql, (const char *)sqlite3_column_text(statement, 0));
            found = 1;
        }
    }
    sqlite3_finalize(statement);
    if (!found)
        put_name(sql, table);
}

/*
 * Query: table, select list, filters, parameters (column and kind: 1 ascending, 2 date and
 * 3 date and time read newest first, 4 sum), offset and count (-1 for all). The answer gives the
 * columns with their declared types, then the rows, each value as text or null.
 */
static void call_query(reader *r, buffer *answer)
{
    char *table = read_text(r), *columns = read_text(r);
    filters f;
    read_filters(r, &f);
    uint32_t parameter_count = read_u32(r);
    value *parameters = calloc(parameter_count + 1, sizeof(value));
    int sums = 0;
    for (uint32_t i = 0; i < parameter_count; i++) {
        parameters[i].column = read_text(r);
        parameters[i].kind = (int)read_u32(r);
        sums += parameters[i].kind == 4;
    }
    int32_t offset = (int32_t)read_u32(r), count = (int32_t)read_u32(r);

    buffer sql = {0};
    put_string(&sql, "SELECT ");
    if (sums) {
        int first = 1;
        for (uint32_t i = 0; i < parameter_count; i++) {
            if (parameters[i].kind != 4)
                continue;
            put_string(&sql, first ? "SUM(" : ", SUM(");
            put_name(&sql, parameters[i].column);
            put_string(&sql, ") AS ");
            put_name(&sql, parameters[i].column);
            first = 0;
        }
    } else {
        put_string(&sql, columns);
    }
    put_string(&sql, " FROM ");
    put_source(&sql, table);
    put_where(&sql, &f);
    int ordered = 0;
    for (uint32_t i = 0; i < parameter_count; i++) {
        if (parameters[i].kind == 4)
            continue;
        put_string(&sql, ordered ? ", " : " ORDER BY ");
        put_name(&sql, parameters[i].column);
        put_string(&sql, parameters[i].kind == 1 ? " ASC" : " DESC");
        ordered = 1;
    }
    char limit[64];
    snprintf(limit, sizeof limit, " LIMIT %d OFFSET %d", count < 0 ? -1 : count, offset < 0 ? 0 : offset);
    put_string(&sql, limit);

    sqlite3_stmt *statement = prepare(&sql, answer);
    if (statement) {
        for (uint32_t i = 0; i < f.count; i++)
            bind(statement, (int)i + 1, &f.values[i]);
        int column_count = sqlite3_column_count(statement);
        put_u32(answer, 0);
        put_u32(answer, (uint32_t)column_count);
        for (int i = 0; i < column_count; i++) {
            put_text(answer, sqlite3_column_name(statement, i));
            put_text(answer, sqlite3_column_decltype(statement, i));
        }
        size_t rows_at = answer->length;
        uint32_t rows = 0;
        put_u32(answer, 0);
        while (sqlite3_step(statement) == SQLITE_ROW) {
            for (int i = 0; i < column_count; i++) {
                int is_null = sqlite3_column_type(statement, i) == SQLITE_NULL;
                put_char(answer, is_null ? 0 : 1);
                if (!is_null)
                    put_text(answer, (const char *)sqlite3_column_text(statement, i));
            }
            rows++;
        }
        memcpy(answer->data + rows_at, &rows, 4);
        sqlite3_finalize(statement);
    }
    free(table);
    free(columns);
    free_filters(&f);
    free_values(parameters, parameter_count);
}

/* Exists: whether a row of the table passes the filters; the answer is 1 or 0. */
static void call_exists(reader *r, buffer *answer)
{
    char *table = read_text(r);
    filters f;
    read_filters(r, &f);
    buffer sql = {0};
    put_string(&sql, "SELECT EXISTS(SELECT 1 FROM ");
    put_name(&sql, table);
    put_where(&sql, &f);
    put_string(&sql, ")");
    sqlite3_stmt *statement = prepare(&sql, answer);
    if (statement) {
        for (uint32_t i = 0; i < f.count; i++)
            bind(statement, (int)i + 1, &f.values[i]);
        int found = sqlite3_step(statement) == SQLITE_ROW && sqlite3_column_int(statement, 0);
        put_u32(answer, 0);
        put_u32(answer, (uint32_t)found);
        sqlite3_finalize(statement);
    }
    free(table);
    free_filters(&f);
}

/* Update: the entries written into the rows that pass the filters; the answer is their count. */
static void call_update(reader *r, buffer *answer)
{
    char *table = read_text(r);
    uint32_t count;
    value *entries = read_entries(r, &count);
    filters f;
    read_filters(r, &f);
    buffer sql = {0};
    put_string(&sql, "UPDATE ");
    put_name(&sql, table);
    for (uint32_t i = 0; i < count; i++) {
        put_string(&sql, i ? ", " : " SET ");
        put_name(&sql, entries[i].column);
        put_string(&sql, " = ?");
    }
    put_where(&sql, &f);
    sqlite3_stmt *statement = prepare(&sql, answer);
    if (statement) {
        for (uint32_t i = 0; i < count; i++)
            bind(statement, (int)i + 1, &entries[i]);
        for (uint32_t i = 0; i < f.count; i++)
            bind(statement, (int)(count + i) + 1, &f.values[i]);
        run_changes(statement, answer);
    }
    free(table);
    free_values(entries, count);
    free_filters(&f);
}

/* Insert: one row of the entries; the answer is the count of rows added. */
static void call_insert(reader *r, buffer *answer)
{
    char *table = read_text(r);
    uint32_t count;
    value *entries = read_entries(r, &count);
    buffer sql = {0};
    put_string(&sql, "INSERT INTO ");
    put_name(&sql, table);
    for (uint32_t i = 0; i < count; i++) {
        put_string(&sql, i ? ", " : " (");
        put_name(&sql, entries[i].column);
    }
    for (uint32_t i = 0; i < count; i++)
        put_string(&sql, i ? ", ?" : ") VALUES (?");
    put_string(&sql, ")");
    sqlite3_stmt *statement = prepare(&sql, answer);
    if (statement) {
        for (uint32_t i = 0; i < count; i++)
            bind(statement, (int)i + 1, &entries[i]);
        run_changes(statement, answer);
    }
    free(table);
    free_values(entries, count);
}

/* The periods, as ReadRecords reads them: count, then id, start, end, kind and name of each. */
static void call_periods(buffer *answer)
{
    buffer sql = {0};
    put_string(&sql, "SELECT Id, Start, End, Kind, Name FROM Periods ORDER BY Id");
    sqlite3_stmt *statement = prepare(&sql, answer);
    if (!statement)
        return;
    put_u32(answer, 0);
    size_t count_at = answer->length;
    uint32_t count = 0;
    put_u32(answer, 0);
    while (sqlite3_step(statement) == SQLITE_ROW) {
        put_u32(answer, (uint32_t)sqlite3_column_int(statement, 0));
        put_text(answer, (const char *)sqlite3_column_text(statement, 1));
        put_text(answer, (const char *)sqlite3_column_text(statement, 2));
        put_char(answer, (char)sqlite3_column_int(statement, 3));
        put_text(answer, (const char *)sqlite3_column_text(statement, 4));
        count++;
    }
    memcpy(answer->data + count_at, &count, 4);
    sqlite3_finalize(statement);
}

static unsigned char *call(const unsigned char *request)
{
    reader r = {request, request + 4};
    r.end = request + read_u32(&r);
    r.at += 32; /* the two blocks */
    char *name = read_text(&r);
    buffer answer = {0};
    put_u32(&answer, 0);
    if (strcmp(name, "Open") == 0) {
        call_open(&r, &answer);
    } else if (strcmp(name, "Query") == 0) {
        call_query(&r, &answer);
    } else if (strcmp(name, "Exists") == 0) {
        call_exists(&r, &answer);
    } else if (strcmp(name, "Update") == 0) {
        call_update(&r, &answer);
    } else if (strcmp(name, "Insert") == 0) {
        call_insert(&r, &answer);
    } else if (strcmp(name, "-798634445") == 0) {
        /* text in (WriteText, ExportText): kept for the next ReadValue */
        free(stored_text);
        stored_text = read_text(&r);
        put_u32(&answer, 0);
    } else if (strcmp(name, "-798634461") == 0) {
        /* ReadValue: the text last written */
        put_u32(&answer, 0);
        put_text(&answer, stored_text);
    } else if (strcmp(name, "-798634419") == 0) {
        call_periods(&answer);
    } else {
        put_u32(&answer, 1);
        put_text(&answer, "unknown call");
    }
    uint32_t length = (uint32_t)answer.length;
    memcpy(answer.data, &length, 4);
    free(name);
    return answer.data;
}

uint64_t EngineCall64(uint64_t request)
{
    return (uint64_t)(uintptr_t)call((const unsigned char *)(uintptr_t)request);
}

void EngineRelease64(uint64_t answer)
{
    free((void *)(uintptr_t)answer);
}

uint32_t EngineCall(uint32_t request)
{
    return (uint32_t)(uintptr_t)call((const unsigned char *)(uintptr_t)request);
}

void EngineRelease(uint32_t answer)
{
    free((void *)(uintptr_t)answer);
}
