#!/usr/bin/env bash
# Stand-in for the Oracle server (not the product's code): PostgreSQL 15 with orafce,
# listening on localhost port 1521 (the port OracleHelper names), database ORCL,
# users/schemas HIGHWAY_EXCHANGE and HIGHWAY_STORAGE (password "highway"), the Oracle
# data-dictionary views src/ reads, and the project's db/schema.sql.
# Idempotent: each run recreates the database from scratch. Needs root and Debian's
# postgresql-15 and postgresql-15-orafce.
set -euo pipefail
cd "$(dirname "$0")/.."

pg_lsclusters -h | awk '$1 == 15 && $2 == "oracle" { found = 1 } END { exit !found }' \
  || pg_createcluster 15 oracle -p 1521 >/dev/null
pg_lsclusters -h | awk '$2 == "oracle" && $4 ~ /online/ { up = 1 } END { exit !up }' \
  || pg_ctlcluster 15 oracle start

sql() { PGOPTIONS="-c client_min_messages=warning" runuser -u postgres -- psql -p 1521 -q -v ON_ERROR_STOP=1 "$@"; }

sql -d postgres <<'SQL'
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'highway_exchange') THEN
    CREATE ROLE highway_exchange LOGIN PASSWORD 'highway';
  END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'highway_storage') THEN
    CREATE ROLE highway_storage LOGIN PASSWORD 'highway';
  END IF;
END $$;
DROP DATABASE IF EXISTS orcl WITH (FORCE);
CREATE DATABASE orcl;
SQL

{
  cat <<'SQL'
CREATE EXTENSION orafce;
CREATE SCHEMA highway_exchange AUTHORIZATION highway_exchange;
CREATE SCHEMA highway_storage AUTHORIZATION highway_storage;
GRANT USAGE, CREATE ON SCHEMA highway_exchange, highway_storage TO highway_exchange, highway_storage;
-- orafce's functions (TO_DATE with its time, NVL, TRUNC, SYSDATE()) ahead of pg_catalog's
ALTER DATABASE orcl SET search_path = "$user", public, oracle, pg_catalog;
-- Oracle's data dictionary, names in upper case as Oracle stores them.
-- USER_TABLES shadows orafce's lower-case one so that it joins USER_TAB_COMMENTS.
CREATE VIEW public.dba_tables AS
  SELECT upper(schemaname) AS owner, upper(tablename) AS table_name FROM pg_tables;
CREATE VIEW public.all_sequences AS
  SELECT upper(schemaname) AS sequence_owner, upper(sequencename) AS sequence_name FROM pg_sequences;
CREATE VIEW public.user_tables AS
  SELECT upper(tablename) AS table_name FROM pg_tables WHERE schemaname = current_user;
CREATE VIEW public.user_tab_comments AS
  SELECT upper(c.relname) AS table_name, obj_description(c.oid, 'pg_class') AS comments
    FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
   WHERE n.nspname = current_user AND c.relkind IN ('r', 'v');
GRANT SELECT ON dba_tables, all_sequences, user_tables, user_tab_comments TO PUBLIC;
SET search_path = highway_exchange, public, oracle, pg_catalog;
SQL
  cat db/schema.sql
  cat <<'SQL'
GRANT ALL ON ALL TABLES IN SCHEMA highway_exchange, highway_storage TO highway_exchange, highway_storage;
GRANT ALL ON ALL SEQUENCES IN SCHEMA highway_exchange, highway_storage TO highway_exchange, highway_storage;
SQL
} | sql -d orcl

echo "Oracle stand-in ready: PostgreSQL on localhost:1521, database orcl"
