/*
 * Manages the competition tab of MainWindow: it lists competitions through a stored procedure,
 * fills the championship list from a typed data set, and adds or deletes competitions. Selecting a
 * grid row stores its key in selectedID and switches from add to delete mode, and Limpiar_Campos
 * switches back. This class has no method that updates a competition. window, the data set and its
 * table adapter must be assigned before use.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace Proyecto1_BD
{
    public class competenciaC
    {
        private string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public MainWindow window;
        public Proyecto1BDDataSet proyecto1BDDataSet;
        public Proyecto1_BD.Proyecto1BDDataSetTableAdapters.CampeonatosTableAdapter proyecto1BDDataSetCampeonatosTableAdapter;

        /// <summary>
        /// Key of the last selected competition, read by borrarComp; it is 0 until a row is
        /// selected.
        /// </summary>
        private int selectedID;

        public void Load_Competencias()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                using (SqlCommand cmd = new SqlCommand("getCompetencias", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        window.competenciasDG.ItemsSource = dt.DefaultView;
                    }
                }
                con.Close();
            }
        }

        public void selectionChanged()
        {

            Limpiar_Campos();

            if (window.competenciasDG.SelectedIndex >= 0)
            {
                DataRowView currentItem = window.competenciasDG.SelectedItem as DataRowView;
                // Column positions are 0 key, 1 date, 3 distance, 4 championship and 5 style;
                // column 2 is not read.
                selectedID = (int)currentItem.Row[0];
                // Casting directly to DateTime throws when the column holds DBNull.
                window.competenciaFechaBox.SelectedDate = (DateTime)currentItem.Row[1];
                window.compDistBox.SelectedValue = currentItem.Row[3];
                window.competenciaCampBox.SelectedValue = currentItem.Row[4];
                window.compEstiloBox.SelectedValue = currentItem.Row[5];

                // A selected row can only be deleted. Clearing the selection, or a selection
                // change that leaves no row, restores add mode through Limpiar_Campos.
                window.compAddBtn.IsEnabled = false;
                window.compBorrarBtn.IsEnabled = true;
            }
        }

        public void agregarCompe()
        {
            int nr;
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                try
                {
                    con.Open();
                    using (SqlCommand cmd = new SqlCommand("INSERT INTO Competencias (fechaComp, estiloComp, distanciaComp, Campeonato) " +
                        "VALUES (@fecha, @estilo, @dist, @camp);", con))
                    {
                        // All four values are read from the controls at call time; if the server
                        // rejects any of them, the catch shows the failure message and the grid is
                        // not reloaded.
                        cmd.Parameters.AddWithValue("@fecha", window.competenciaFechaBox.SelectedDate);
                        cmd.Parameters.AddWithValue("@estilo", window.compEstiloBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@dist", window.compDistBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@camp", window.competenciaCampBox.SelectedValue);

                        nr = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    Load_Competencias();
                }
                catch
                {
                    MessageBox.Show("Fallo al insertar Competencia!");
                    return;
                }
            }

        }

        public void borrarComp()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                try
                {
                    con.Open();
                    // Deletes the row whose key selectionChanged stored; Limpiar_Campos leaves
                    // selectedID unchanged but disables the delete button.
                    using (SqlCommand cmd = new SqlCommand("DELETE FROM Competencias WHERE idComp = @idCompe", con))
                    {
                        cmd.Parameters.AddWithValue("@idCompe", selectedID);

                        int nr = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    Load_Competencias();
                }
                catch
                {
                    MessageBox.Show("Fallo al borrar Competencia!");
                    return;
                }
            }
        }

        public void Load_Camps()
        {
            // Refills the Campeonatos table of the shared data set, then moves the window's
            // campeonatosViewSource resource to its first item; FindResource throws if that
            // resource is missing.
            this.proyecto1BDDataSetCampeonatosTableAdapter.Fill(this.proyecto1BDDataSet.Campeonatos);
            System.Windows.Data.CollectionViewSource campeonatosViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("campeonatosViewSource")));
            campeonatosViewSource.View.MoveCurrentToFirst();
        }

        public void Limpiar_Campos()
        {
            // Resets the three selectors to their first items and the date to empty, then enables
            // add and disables delete.
            window.competenciaCampBox.SelectedIndex = 0;
            window.compEstiloBox.SelectedIndex = 0;
            window.compDistBox.SelectedIndex = 0;
            window.competenciaFechaBox.SelectedDate = null;
            window.compAddBtn.IsEnabled = true;
            window.compBorrarBtn.IsEnabled = false;
        }
    }
}
