/*
 * Runs two parameterised search procedures for the query tabs of MainWindow. Load_Familiares
 * passes three name boxes to one procedure and shows the rows in the family grid.
 * Load_MejoresTiemp does the same with three other boxes, another procedure and another grid. Both
 * need the window field set first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Proyecto1_BD
{
    class Consultas
    {
        private string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public MainWindow window;

        public void Load_Familiares()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                using (SqlCommand cmd = new SqlCommand("getFamiliares", con))
                {
                   cmd.CommandType = CommandType.StoredProcedure;
                    // The three texts go in as entered, empty strings included; any matching rule
                    // lives in the stored procedure.
                    cmd.Parameters.AddWithValue("@nombre", window.familiaresNom.Text);
                    cmd.Parameters.AddWithValue("@apellido1", window.familiaresApe1.Text);
                    cmd.Parameters.AddWithValue("@apellido2", window.familiaresApe2.Text);


                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        // The adapter opens the closed connection for the fill and closes it
                        // again, and the grid then shows a new table that replaces earlier
                        // results.
                        sda.Fill(dt);
                        window.familiaresDG.ItemsSource = dt.DefaultView;
                    }
                }
                con.Close();
            }
        }

        public void Load_MejoresTiemp()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                using (SqlCommand cmd = new SqlCommand("getTiemposMiembro", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The parameter names match those of the family search, so both procedures
                    // take the same three inputs, here read from different boxes.
                    cmd.Parameters.AddWithValue("@nombre", window.consulta3Nomb.Text);
                    cmd.Parameters.AddWithValue("@apellido1", window.consulta3Ape1.Text);
                    cmd.Parameters.AddWithValue("@apellido2", window.consulta3Ape2.Text);


                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        window.consulta3DG.ItemsSource = dt.DefaultView;
                    }
                }
                con.Close();
            }
        }
    }
}
