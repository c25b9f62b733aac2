/*
 * Handles the best-times tab of MainWindow: it lists recorded times through a stored procedure,
 * fills the distance list from a typed data set, and inserts or updates times. selectionChanged
 * copies a grid row into the inputs and locks the member, style and distance selectors.
 * modificarTiempo uses those three values as the key of the row to update and changes only the
 * time. Limpiar_Campos unlocks the selectors and returns the tab to add mode. window, the data set
 * and the table adapter must be assigned before use.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace Proyecto1_BD
{
    class mejoresT
    {
        public MainWindow window;
        private string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public Proyecto1BDDataSet proyecto1BDDataSet;
        public Proyecto1_BD.Proyecto1BDDataSetTableAdapters.DistanciasTableAdapter proyecto1BDDataSetDistanciasTableAdapter;
        /// <summary>
        /// Member key of the selected row; it also sets the member selector, which the update then
        /// reads back.
        /// </summary>
        public int selectedID;
        private int selectedEstilo;
        public void Load_MejoresTiempos()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                using (SqlCommand cmd = new SqlCommand("getMejoresTiempos", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        window.mejoresTDG.ItemsSource = dt.DefaultView;
                    }
                }
                con.Close();
            }
        }

        public void Load_Distancias()
        {
            // Fills the Distancias table of the shared data set, then moves the window's
            // distanciasViewSource resource to its first item; FindResource throws if that
            // resource is absent.
            this.proyecto1BDDataSetDistanciasTableAdapter.Fill(this.proyecto1BDDataSet.Distancias);
            System.Windows.Data.CollectionViewSource distanciasViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("distanciasViewSource")));
            distanciasViewSource.View.MoveCurrentToFirst();
        }

        public void Limpiar_Campos()
        {
            // Index 0 picks the first item of each selector rather than an empty state.
            window.mejoresTMiembroBox.SelectedIndex = 0;
            window.mejoresTiempoBox.Text = "";
            window.mejoresTEstiloBox.SelectedIndex = 0;
            window.mejoresTDistBox.SelectedIndex = 0;

            window.mejoresTModBtn.IsEnabled = false;
            window.mejoresTAddBtn.IsEnabled = true;
            window.mejoresTDistBox.IsEnabled = true;
            window.mejoresTMiembroBox.IsEnabled = true;
            window.mejoresTEstiloBox.IsEnabled = true;
        }
        public void selectionChanged()
        {
            
            Limpiar_Campos();
            
            if (window.mejoresTDG.SelectedIndex >= 0)
            {
                DataRowView currentItem = window.mejoresTDG.SelectedItem as DataRowView;
                // Columns used are 2 time, 4 distance key, 5 member key and 6 style key; the
                // others are not read here.
                window.mejoresTiempoBox.Text = currentItem.Row[2].ToString();
                window.mejoresTDistBox.SelectedValue = currentItem.Row[4];
                selectedEstilo = (int)currentItem.Row[6];
                // The style box is set by position, not by value, which works when style keys
                // start at 1 and follow item order: style key 3 selects index 2.
                window.mejoresTEstiloBox.SelectedIndex = selectedEstilo -1;

                

                selectedID = (int)currentItem.Row[5];
                window.mejoresTMiembroBox.SelectedValue = selectedID;


                window.mejoresTModBtn.IsEnabled = true;
                window.mejoresTAddBtn.IsEnabled = false;
                // Locked so that the key values read by modificarTiempo stay those of the selected
                // row.
                window.mejoresTDistBox.IsEnabled = false;
                window.mejoresTMiembroBox.IsEnabled = false;
                window.mejoresTEstiloBox.IsEnabled = false;
            }
        }

        public void agregarTiempo()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                try
                {
                    con.Open();
                    using (SqlCommand cmd = new SqlCommand("INSERT INTO TiemposRegistrados (idMiembroReg, estiloReg, distanciaReg, tiempo) " +
                        "VALUES (@idMiembro, @estilo, @dist, @tiemp);", con))
                    {
                        cmd.Parameters.AddWithValue("@idMiembro", window.mejoresTMiembroBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@estilo", window.mejoresTEstiloBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@dist", window.mejoresTDistBox.SelectedValue);
                        // The time is passed as raw text, so conversion to the column type happens
                        // on the server; a text it rejects ends in the failure message.
                        cmd.Parameters.AddWithValue("@tiemp", window.mejoresTiempoBox.Text);
                        int nr = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    Load_MejoresTiempos();
                }
                catch
                {
                    MessageBox.Show("Fallo al insertar Mejor Tiempo!");
                    return;
                }
            }
            
        }

        public void modificarTiempo()
        {
            try
            {
                using (SqlConnection con = new SqlConnection(DBConn))
                {
                    con.Open();
                    // Matches on member, style and distance together; if no row matches,
                    // ExecuteNonQuery returns 0 and no message is shown.
                    using (SqlCommand cmd = new SqlCommand("UPDATE TiemposRegistrados SET tiempo = @tiemp WHERE idMiembroReg = @idMiemb AND estiloReg = @estilo AND distanciaReg = @dist", con))
                    {
                        cmd.Parameters.AddWithValue("@tiemp", window.mejoresTiempoBox.Text);
                        cmd.Parameters.AddWithValue("@idMiemb", window.mejoresTMiembroBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@estilo", window.mejoresTEstiloBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@dist", window.mejoresTDistBox.SelectedValue);

                        int i = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                }
                // The reload sits after the using block but inside the try, so it runs only after
                // a successful update.
                Load_MejoresTiempos();
            }
            catch
            {
                MessageBox.Show("Error al actualizar Mejores Tiempos.");
            }
        }
    }
}
