using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>
    /// Runs one parameterised query on the PostgreSQL database named by the CAS connection string
    /// of Web.config and returns its rows.
    /// </summary>
    internal static class DataAccess
    {
        internal static DataTable GetDataTable(string sSql, params (string Name, object Value)[] parameters)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAS"].ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sSql, con))
            {
                foreach (var parameter in parameters)
                {
                    cmd.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                }
                new NpgsqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}
