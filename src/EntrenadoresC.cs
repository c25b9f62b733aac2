/*
 * Drives the trainer tab of MainWindow: it loads the trainer grid, copies a selected row into the
 * edit controls, and inserts, updates or deletes trainers together with their links to three
 * certificates. SelectionChanged stores the chosen trainer's key in selectedID and switches the
 * buttons to edit mode. modificarEntrenador and borrarEntrenador act on that key, and
 * LimpiarCampos switches the tab back to add mode. insertaCerts writes certificate links from the
 * three check boxes after an insert and after an update. The window field must be set before any
 * call.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace Proyecto1_BD
{
    public class EntrenadoresC
    {
        private string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public MainWindow window;
        /// <summary>
        /// Key of the trainer last picked in the grid; it stays 0 until a selection occurs, and
        /// LimpiarCampos does not reset it.
        /// </summary>
        public int selectedID;

        public void Load_Entrenadores()
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                using (SqlCommand cmd = new SqlCommand("getEntrenadores", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        window.entrenadorDB.ItemsSource = dt.DefaultView;
                    }
                }
                con.Close();
            }
        }

        public void Load_Sexo()
        {
            // Each call appends both items again, so running it twice lists each value twice;
            // SelectedIndex 0 selects "m".
            window.sexoComBox.Items.Add("m");
            window.sexoComBox.Items.Add("f");
            window.sexoComBox.SelectedIndex = 0;
        }

        public void SelectionChanged()
        {
            // Clearing first resets all three check boxes, because the lines below only ever set
            // them to true; with no selection (index -1) the tab simply returns to add mode.
            LimpiarCampos();
            if (window.entrenadorDB.SelectedIndex >= 0)
            {
                DataRowView currentItem = window.entrenadorDB.SelectedItem as DataRowView;
                // Column positions follow the procedure's result: 0 club key, 1–3 name and
                // surnames, 4 birth date, 5 sex, 6–8 one column per certificate, 9 trainer key.
                window.entrenaClubBox.SelectedValue = currentItem.Row[0];
                window.EntrenaNomBox.Text = currentItem.Row[1].ToString();
                window.entrenaApe1.Text = currentItem.Row[2].ToString();
                window.entrenaApe2.Text = currentItem.Row[3].ToString();
                // The direct cast throws if the date column is DBNull.
                window.entrenaFecha.SelectedDate = (DateTime)currentItem.Row[4];
                window.sexoComBox.SelectedValue = currentItem.Row[5].ToString();
                // A certificate counts as held when its column converts to a non-empty string, so
                // DBNull leaves the box unchecked.
                if (currentItem.Row[6].ToString() != "")
                    window.cert1Check.IsChecked = true;
                if (currentItem.Row[7].ToString() != "")
                    window.cert2Check.IsChecked = true;
                if (currentItem.Row[8].ToString() != "")
                    window.cert3Check.IsChecked = true;

                selectedID = (int)currentItem.Row[9];
                window.entrenaModBtn.IsEnabled = true;
                window.entrenaAgregarBtn.IsEnabled = false;
                window.entrenaBorrarBtn.IsEnabled = true;


            }
        }

        public void agregarEntrenador()
        {
            int id;
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                try
                {
                    con.Open();
                    // The trailing SELECT returns the identity created by this insert in the same
                    // scope, and ExecuteScalar reads it as the new trainer's key for the
                    // certificate rows.
                    using (SqlCommand cmd = new SqlCommand("INSERT INTO Entrenadores (nombre, apellido1, apellido2, sexo, fechaNac, ClubPerteneciente) " +
                        "VALUES (@nombre, @apellido1, @apellido2,@sex,@fecha,@club); SELECT CAST(scope_identity() AS int)", con))
                    {
                        cmd.Parameters.AddWithValue("@nombre", window.EntrenaNomBox.Text);
                        cmd.Parameters.AddWithValue("@apellido1", window.entrenaApe1.Text);
                        cmd.Parameters.AddWithValue("@apellido2", window.entrenaApe2.Text);
                        cmd.Parameters.AddWithValue("@sex", window.sexoComBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@fecha", window.entrenaFecha.SelectedDate);
                        cmd.Parameters.AddWithValue("@club", window.entrenaClubBox.SelectedValue);
                        id = (int)cmd.ExecuteScalar();
                        con.Close();
                    }
                }
                catch
                {
                    // Returning here skips both certificate insertion and the reload.
                    MessageBox.Show("Fallo al insertar Entrenador!");
                    return;
                }
                // Certificate rows are added only if a box is checked. If that step throws, the
                // trainer row is already inserted, a message is shown and the reload is skipped.
                if (window.cert1Check.IsChecked == true || window.cert2Check.IsChecked == true || window.cert3Check.IsChecked == true)
                {
                    try
                    {
                        insertaCerts(id);
                        Load_Entrenadores();
                    }
                    catch
                    {
                        MessageBox.Show("Fallo al insertar certs");
                    }
                }
                else
                {
                    Load_Entrenadores();
                }
            }
        }

        public void insertaCerts(int insertedID)
        {
            using (SqlConnection con = new SqlConnection(DBConn))
            {
                con.Open();
                // One command is reused for up to three inserts, and Parameters.Clear after each
                // run keeps the next AddWithValue from adding a second @idCert. For example, with
                // boxes 1 and 3 checked and insertedID 7, it inserts (1, 7) and (3, 7). Exceptions
                // are not caught here and reach the caller.
                using (SqlCommand cmd = new SqlCommand("INSERT INTO CertificadosXEntrenador (idCertificado, idEnt)  VALUES (@idCert, @idEntrena);", con))
                {
                    if (window.cert1Check.IsChecked == true)
                    {
                        cmd.Parameters.AddWithValue("@idCert", 1);
                        cmd.Parameters.AddWithValue("@idEntrena", insertedID);
                        int nr = cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                    }
                    if (window.cert2Check.IsChecked == true)
                    {
                        cmd.Parameters.AddWithValue("@idCert", 2);
                        cmd.Parameters.AddWithValue("@idEntrena", insertedID);
                        int nr = cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                    }
                    if (window.cert3Check.IsChecked == true)
                    {
                        cmd.Parameters.AddWithValue("@idCert", 3);
                        cmd.Parameters.AddWithValue("@idEntrena", insertedID);
                        int nr = cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                    }
                    con.Close();
                }
            }

        }

        public void modificarEntrenador()
        {
            try
            {
                using (SqlConnection con = new SqlConnection(DBConn))
                {
                    con.Open();
                    // Three statements commit separately: the trainer update, the removal of all
                    // its certificate links, then re-insertion from the check boxes. The stored
                    // links therefore end up matching the checked boxes, and if a later step
                    // throws, the earlier ones stay applied.
                    using (SqlCommand cmd = new SqlCommand("UPDATE Entrenadores SET nombre = @nom, apellido1 = @ape1, apellido2= @ape2,sexo = @sex, fechaNac = @fecha, ClubPerteneciente = @club WHERE idEntrenador = @idEnt", con))
                    {
                        cmd.Parameters.AddWithValue("@nom", window.EntrenaNomBox.Text);
                        cmd.Parameters.AddWithValue("@ape1", window.entrenaApe1.Text);
                        cmd.Parameters.AddWithValue("@ape2", window.entrenaApe2.Text);
                        // ToString throws when no sex is selected, and the catch below turns that
                        // into the error message.
                        cmd.Parameters.AddWithValue("@sex", window.sexoComBox.SelectedValue.ToString());
                        cmd.Parameters.AddWithValue("@fecha", window.entrenaFecha.SelectedDate);
                        cmd.Parameters.AddWithValue("@club", window.entrenaClubBox.SelectedValue);
                        cmd.Parameters.AddWithValue("@idEnt", selectedID);

                        int i = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    // The connection was closed after the update, so it is reopened before the
                    // delete.
                    con.Open();
                    using (SqlCommand cmd = new SqlCommand("DELETE FROM CertificadosXEntrenador WHERE idEnt = @idEnt", con))
                    {
                        cmd.Parameters.AddWithValue("@idEnt", selectedID);
                        int i = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    insertaCerts(selectedID);
                    Load_Entrenadores();
                }

            }
            catch
            {
                MessageBox.Show("Error al actualizar Entrenador.");
            }
        }

        public void borrarEntrenador()
        {
            try
            {
                using (SqlConnection con = new SqlConnection(DBConn))
                {
                    con.Open();
                    // Only the Entrenadores row is deleted here, and the key is whatever the last
                    // grid selection stored.
                    using (SqlCommand cmd = new SqlCommand("DELETE FROM Entrenadores WHERE idEntrenador = @idEnt", con))
                    {
                        cmd.Parameters.AddWithValue("@idEnt", selectedID);

                        int i = cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    Load_Entrenadores();
                }

            }
            catch
            {
                MessageBox.Show("Error al borrar Entrenador.");
            }
        }

        /// <summary>
        /// Returns the tab to add mode: the name fields and check boxes are blank, and only the add
        /// button is enabled.
        /// </summary>
        public void LimpiarCampos()
        {
            // The club, date and sex boxes keep their values.
            window.EntrenaNomBox.Text = "";
            window.entrenaApe1.Text = "";
            window.entrenaApe2.Text = "";
            window.cert1Check.IsChecked = false;
            window.cert2Check.IsChecked = false;
            window.cert3Check.IsChecked = false;
            window.entrenaBorrarBtn.IsEnabled = false;
            window.entrenaModBtn.IsEnabled = false;
            window.entrenaAgregarBtn.IsEnabled = true;
        }

    }
}
