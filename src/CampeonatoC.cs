/*
 * Manages the championship grid on MainWindow. Load_Campeonatos runs a stored procedure and binds
 * its rows to the grid. agregarCamp inserts a row built from the installation text box and the two
 * date pickers, then reloads the grid. Limpiar_Campos empties those three inputs. The window field
 * must be assigned before any method runs, because every method reads or writes its controls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Proyecto1_BD
{
    public class campeonatoC
    {
        /// <summary>
        /// Read once per instance from the application configuration; if the named entry is absent
        /// the indexer yields null and construction throws.
        /// </summary>
        private string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public MainWindow window;

        public void Load_Campeonatos()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                using (SqlCommand cmd = new SqlCommand("getCampeonatos", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        // Fill opens and closes the connection itself, so the method never calls
                        // Open; each call replaces the grid's source with a new table.
                        sda.Fill(dt);
                        window.campeonatosDG.ItemsSource = dt.DefaultView;
                    }
                }
                con.Close();
            }
        }

        public void Limpiar_Campos()
        {
            window.campInstalacionBox.Text = "";
            window.campFechaIniBox.SelectedDate = null;
            window.campFechaFinBox.SelectedDate = null;
        }


        public void agregarCamp()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                try
                {
                    con.Open();
                    using (SqlCommand cmd = new SqlCommand("INSERT INTO Campeonatos (fechaInicio, fechaFin, instalacion) " +
                        "VALUES (@fechaIni, @fechFin, @inst);", con))
                    {
                        cmd.Parameters.AddWithValue("@fechaIni", window.campFechaIniBox.SelectedDate);
                        cmd.Parameters.AddWithValue("@fechFin", window.campFechaFinBox.SelectedDate);
                        cmd.Parameters.AddWithValue("@inst", window.campInstalacionBox.Text);

                        int nr = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    // Runs inside the try only after ExecuteNonQuery returns, so a failed insert
                    // leaves the grid as it was.
                    Load_Campeonatos();
                }
                catch
                {
                    MessageBox.Show("Fallo al insertar Campeonato!");
                    return;
                }
            }

        }

    }
}
