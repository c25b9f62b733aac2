/*
 * Shows training sessions in a grid and lets the user add or delete one through the main window's
 * form. Picking a grid row runs selectionChanged, which copies the row into the form, stores its
 * id in selectedID and enables only the delete button; borrarSesion then removes that id, and
 * Limpiar_Campos brings back the add state. Each insert or delete reloads the whole grid from a
 * stored procedure, and the style and assistant combo boxes are filled from the typed dataset
 * through its table adapters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto1_BD
{
    public class sesionesC                          //Manejador de los datos
    {
        private string DBConn = System.Configuration.ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public MainWindow window;
        public Proyecto1BDDataSet proyecto1BDDataSet;
        public Proyecto1_BD.Proyecto1BDDataSetTableAdapters.EstilosNatacionTableAdapter proyecto1BDDataSetEstilosNatacionTableAdapter;
        public Proyecto1_BD.Proyecto1BDDataSetTableAdapters.EntrenadoresTableAdapter proyecto1BDDataSetEntrenadoresTableAdapter;
        /// <summary>
        /// Id of the session last picked in the grid; it starts at 0 and keeps its value until
        /// another row is picked.
        /// </summary>
        public int selectedID; 

        public void Load_Sesiones()
        {
            using (SqlConnection connection = new SqlConnection(DBConn))
            {
                using (SqlCommand command = new SqlCommand("getSesiones", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter sda = new SqlDataAdapter(command))
                    {
                        DataTable dataTable = new DataTable();
                        sda.Fill(dataTable);
                        window.sesionesDG.ItemsSource = dataTable.DefaultView;
                    }
                }
                connection.Close();
            }
        }
        public void Limpiar_Campos()
        {
            window.sesionHoraBox.Text = "";
            // The style box is cleared here and then set to its first entry further down, so it
            // ends at index 0 like the assistant box.
            window.sesionEstiloBox.SelectedIndex = -1;
            window.sesionAyudanteBox.SelectedIndex = 0;
            window.sesionFechaBox.SelectedDate = null;
            window.sesionEstiloBox.SelectedIndex = 0;
            // Adding is enabled and deleting disabled, since the cleared form no longer shows a
            // stored row.
            window.sesionAgregarBtn.IsEnabled = true;
            window.sesionBorrarBtn.IsEnabled = false;
        }
        public void agregarSesion()
        {
            using (SqlConnection connection = new SqlConnection(DBConn))
            {
                // A failure in the open, the insert, the cast of the returned id or the reload
                // ends in the same message box.
                try
                {
                    connection.Open();

                    // The second statement returns the identity this insert created, which
                    // ExecuteScalar reads and casts to int.
                    using (SqlCommand command = new SqlCommand("INSERT INTO Sesiones (horaInicio, EstiloSesion, Ayudante, fecha) VALUES (@hora, @estilo, @ayuda,@fech); SELECT CAST(scope_identity() AS int)", connection))
                    {
                        // The start time goes in as the box's raw text and the date as the
                        // picker's nullable DateTime.
                        command.Parameters.AddWithValue("@hora", window.sesionHoraBox.Text);
                        command.Parameters.AddWithValue("@estilo", window.sesionEstiloBox.SelectedValue);
                        command.Parameters.AddWithValue("@ayuda", window.sesionAyudanteBox.SelectedValue);
                        command.Parameters.AddWithValue("@fech", window.sesionFechaBox.SelectedDate);
                        int result = (int)command.ExecuteScalar();
                        connection.Close();
                    }
                    Load_Sesiones();
                }
                catch
                {
                    System.Windows.MessageBox.Show("Fallo al insertar Sesion!");
                }
            }
        }
        public void borrarSesion()
        {
            using (SqlConnection connection = new SqlConnection(DBConn))
            {
                try
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand("DELETE FROM Sesiones WHERE idSesion = @idSes", connection))
                    {
                        // The id comes from the last selectionChanged call and is 0 if no row was
                        // ever picked.
                        command.Parameters.AddWithValue("@idSes", selectedID);
                        int result = command.ExecuteNonQuery();
                        connection.Close();
                    }
                    Load_Sesiones();
                }
                catch
                {
                    System.Windows.MessageBox.Show("Fallo al borrar Sesion!");
                }
            }
        }
        
        public void selectionChanged()
        {
            // A negative index means nothing is selected, for example after the grid is reloaded,
            // and then the form is left alone.
            if (!(window.sesionesDG.SelectedIndex < 0))
            {
                // Clearing first resets the form to its defaults before the row's values are
                // copied in.
                this.Limpiar_Campos();
                DataRowView row = (window.sesionesDG.SelectedItem as DataRowView);
                // Columns are read by position: 0 is the id, 3 the date, 4 the start time, 5 the
                // style, 6 the assistant; changing the column order of getSesiones breaks these
                // reads.
                selectedID = (int)row.Row[0];
                // These casts need the id to be an int and the date a non-null DateTime, or they
                // throw.
                window.sesionFechaBox.SelectedDate = (DateTime)row.Row[3];
                window.sesionHoraBox.Text = row.Row[4].ToString();
                window.sesionEstiloBox.SelectedValue = row.Row[5];
                window.sesionAyudanteBox.SelectedValue = row.Row[6];
                window.sesionAgregarBtn.IsEnabled = false;
                window.sesionBorrarBtn.IsEnabled = true;
            }
        }

        // Funciones para llenar los comboboxes de estilos y ayudantes
        public void Load_Estilos()
        {
            // After the dataset table is filled, the first style becomes the current item for
            // controls bound to this view source.
            proyecto1BDDataSetEstilosNatacionTableAdapter.Fill(proyecto1BDDataSet.EstilosNatacion);
            System.Windows.Data.CollectionViewSource estilosNatacionViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("estilosNatacionViewSource")));
            estilosNatacionViewSource.View.MoveCurrentToFirst();
        }

        public void Load_Ayudantes()
        {
            proyecto1BDDataSetEntrenadoresTableAdapter.Fill(proyecto1BDDataSet.Entrenadores);
            System.Windows.Data.CollectionViewSource entrenadoresViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("entrenadoresViewSource")));
            entrenadoresViewSource.View.MoveCurrentToFirst();
        }

    }
}
