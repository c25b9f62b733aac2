/*
 * Records which members take part in which sessions and whether they attended. Load_Participantes
 * fills the grid from getParticipantesXSesion, the other Load_ methods fill the session and member
 * tables behind their view sources, and Load_AsistOpciones builds the attendance choices.
 * selectionChanged copies a grid row into the form, keeps its session id in selectedID and locks
 * the session and member combos; modificarParticipante then updates attendance for that pair,
 * while agregarParticipante inserts a new pair. Limpiar_Campos returns the form to add mode.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Media3D;
using System.Configuration;
using Proyecto1_BD.Proyecto1BDDataSetTableAdapters;

namespace Proyecto1_BD
{
    public class participantesC
    {
        string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public MainWindow window;
        public Proyecto1BDDataSet proyecto1BDDataSet;
        public Proyecto1BDDataSetTableAdapters.SesionesTableAdapter proyecto1BDDataSetSesionesTableAdapter;
        public Proyecto1BDDataSetTableAdapters.MiembrosTableAdapter proyecto1BDDataSetMiembrosTableAdapter;
        /// <summary>
        /// Session id of the selected grid row; modificarParticipante pairs it with the member
        /// combo's value to find the row to update.
        /// </summary>
        public int selectedID;
        public void Load_Participantes()
        {
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                using (SqlCommand command = new SqlCommand("getParticipantesXSesion", Cnn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter sda = new SqlDataAdapter(command))
                    {
                        DataTable dtable = new DataTable();
                        sda.Fill(dtable);
                        window.participantesDG.ItemsSource = dtable.DefaultView;
                    }
                }
                Cnn.Close();
            }
        }

        public void Load_AsistOpciones()
        {
            // "-" stands for no attendance recorded and is saved as NULL; "SI" and "NO" are saved
            // as they are.
            window.participaAsistBox.Items.Add("-");
            window.participaAsistBox.Items.Add("SI");
            window.participaAsistBox.Items.Add("NO");
            window.participaAsistBox.SelectedIndex = 0;
        }
        public void Load_Sesiones()
        {
            this.proyecto1BDDataSetSesionesTableAdapter.Fill(this.proyecto1BDDataSet.Sesiones);
            System.Windows.Data.CollectionViewSource sesionesViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("sesionesViewSource")));
            sesionesViewSource.View.MoveCurrentToFirst();
        }
        public void Load_Miembros()
        {
            this.proyecto1BDDataSetMiembrosTableAdapter.Fill(this.proyecto1BDDataSet.Miembros);
            System.Windows.Data.CollectionViewSource miembrosViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("miembrosViewSource")));
            miembrosViewSource.View.MoveCurrentToFirst();
        }

        public void selectionChanged()
        {
            Limpiar_Campos();
            if (window.participantesDG.SelectedIndex >= 0)
            {
                DataRowView selectedItem = window.participantesDG.SelectedItem as DataRowView;
                // Columns are read by position (0 session id, 4 attendance, 5 member id), so the
                // order returned by getParticipantesXSesion matters.
                selectedID = (int)selectedItem.Row[0];
                window.participanteSesionID.SelectedValue = selectedID;
                // A NULL attendance leaves the "-" choice set by Limpiar_Campos.
                if (selectedItem.Row[4] != System.DBNull.Value)
                {
                    window.participaAsistBox.SelectedValue = selectedItem.Row[4].ToString();
                }
                window.participnteMiembroBox.SelectedValue = selectedItem.Row[5];

                window.participanteModBtn.IsEnabled = true;
                window.participanteAddBtn.IsEnabled = false;
                // Session and member are locked because together they identify the row
                // modificarParticipante updates.
                window.participanteSesionID.IsEnabled = false;
                window.participnteMiembroBox.IsEnabled = false;

            }
        }

        public void agregarParticipante()
        {
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                try
                {
                    Cnn.Open();
                    using (SqlCommand command = new SqlCommand("INSERT INTO MiembrosXSesion (idParticipante, idSesion, Asistio) " +
                        "VALUES (@idPart, @idSes, @asist);", Cnn))
                    {
                        command.Parameters.AddWithValue("@idPart", window.participnteMiembroBox.SelectedValue);
                        command.Parameters.AddWithValue("@idSes", window.participanteSesionID.SelectedValue);
                        if (window.participaAsistBox.SelectedValue.ToString() != "-")
                        {
                            command.Parameters.AddWithValue("@asist", window.participaAsistBox.SelectedValue);
                        }
                        else
                        {
                            // DBNull.Value is used because a parameter whose value is null is not
                            // sent at all.
                            command.Parameters.AddWithValue("@asist", System.DBNull.Value);
                        }

                        int result = command.ExecuteNonQuery();

                        Cnn.Close();
                    }
                    Load_Participantes();
                    // Cleared only after success; on failure the form keeps its values for another
                    // try.
                    Limpiar_Campos();
                }
                catch
                {
                    MessageBox.Show("Fallo al insertar Participante!\n Asegurese de no insertar valores duplicados.");
                    return;
                }
            }
        }

        /// <summary>
        /// Has no catch, so a database error goes to the caller; the grid reloads only after the
        /// update ran.
        /// </summary>
        public void modificarParticipante()
        {
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                Cnn.Open();
                using (SqlCommand command = new SqlCommand("UPDATE MiembrosXSesion " +
                "SET Asistio = @asist " +
                "WHERE idSesion = @idSes AND idParticipante = @idPart", Cnn))
                {
                    // selectedID holds the session id taken from the grid row, not a member id.
                    command.Parameters.AddWithValue("@idSes", selectedID);
                    command.Parameters.AddWithValue("@idPart", window.participnteMiembroBox.SelectedValue);

                    if (window.participaAsistBox.SelectedValue.ToString() != "-")
                    {
                        command.Parameters.AddWithValue("@asist", window.participaAsistBox.SelectedValue);
                    }
                    else
                    {
                        command.Parameters.AddWithValue("@asist", System.DBNull.Value);
                    }

                    int result = command.ExecuteNonQuery();
                }
                Load_Participantes();
            }
        }
        /// <summary>
        /// Selects the first entry of each combo and returns to add mode with both key combos
        /// enabled again.
        /// </summary>
        public void Limpiar_Campos()
        {
            window.participaAsistBox.SelectedIndex = 0;
            window.participnteMiembroBox.SelectedIndex = 0;
            window.participanteSesionID.SelectedIndex = 0;

            window.participanteModBtn.IsEnabled = false;
            window.participanteAddBtn.IsEnabled = true;
            window.participanteSesionID.IsEnabled = true;
            window.participnteMiembroBox.IsEnabled = true;
        }
    }
}
