/*
 * Loads competition results into grids of the main window and inserts new ranking rows read from
 * its input controls. Every method works through the public window field, and the competition list
 * also uses the dataset and table adapter fields, so the caller must assign them before any call.
 * After a successful insert the full result grid is reloaded so the new row appears.
 */
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto1_BD
{
    class resCompC
    {
        // Database Connection
        private string DBConn = System.Configuration.ConfigurationManager.
        ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        // Model
        public MainWindow window;
        /// <summary>
        /// Only Load_Competencias uses these two fields, filling the Competencias table of this
        /// dataset through this adapter.
        /// </summary>
        public Proyecto1BDDataSet proyecto1BDDataSet;
        public Proyecto1BDDataSetTableAdapters.CompetenciasTableAdapter proyecto1BDDataSetCompetenciasTableAdapter;

        // Controlador Funcions
        public void Load_Resultados()
        {            
            using (SqlConnection connection = new SqlConnection(DBConn))
            {                
                using (SqlCommand command = new SqlCommand("getAllResComp", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;                    
                    using (SqlDataAdapter sda = new SqlDataAdapter(command))
                    {
                        DataTable dataTable = new DataTable();                        
                        // Fill opens the closed connection itself and closes it again, so no Open
                        // call is needed here.
                        sda.Fill(dataTable);
                        window.resCompDG.ItemsSource = dataTable.DefaultView;
                    }
                }
                connection.Close();
            }
        }
        public void Load_ResEspecifico()
        {            
            using (SqlConnection connection = new SqlConnection(DBConn))
            {                
                using (SqlCommand command = new SqlCommand("getresComp", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // The raw text of the box is passed, so an empty box sends an empty string to
                    // the procedure.
                    command.Parameters.AddWithValue("@comp", window.resEspecificaID.Text);
                    using (SqlDataAdapter sda = new SqlDataAdapter(command))
                    {
                        DataTable dataTable = new DataTable();
                        sda.Fill(dataTable);
                        window.resEspecificaDG.ItemsSource = dataTable.DefaultView;
                    }
                }
                connection.Close();
            }
        }

        public void agregarResultado()
        {            
            using (SqlConnection connection = new SqlConnection(DBConn))
            {
                // An exception in the open, the insert or the reload that follows lands in the
                // catch, which only shows a message and leaves the form fields as they were.
                try
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand("INSERT INTO RankingCompetencias (idParticipante, idCompetencia, tiempo, posicion) VALUES (@idPart, @idComp, @tiemp, @pos);", connection))
                    {
                        command.Parameters.AddWithValue("@idPart", window.resCompMiembro.SelectedValue);
                        command.Parameters.AddWithValue("@idComp", window.resCompID.SelectedValue);
                        command.Parameters.AddWithValue("@tiemp", window.resCompTiempo.Text);
                        command.Parameters.AddWithValue("@pos", window.resCompPos.Text);
                        int result = command.ExecuteNonQuery();
                        connection.Close();
                    }
                    Load_Resultados();
                }
                catch
                {
                    System.Windows.MessageBox.Show("Fallo al insertar Resultado!");
                }
            }            
        }

        public void Load_Competencias()
        {            
            proyecto1BDDataSetCompetenciasTableAdapter.Fill(proyecto1BDDataSet.Competencias);
            // FindResource throws if the window has no resource with this key.
            System.Windows.Data.CollectionViewSource competenciasViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("competenciasViewSource")));
            competenciasViewSource.View.MoveCurrentToFirst();
        }

        public void Limpiar_Campos()
        {
            // Index 0 picks the first entry of each combo box instead of clearing the selection.
            window.resCompMiembro.SelectedIndex = 0;
            window.resCompID.SelectedIndex = 0;
            window.resCompPos.Text = "";
            window.resCompTiempo.Text = "";
        }
    }
}
