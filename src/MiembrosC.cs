/*
 * Manages member records for the main window. It fills the day and lookup combos, loads the member
 * grid from the getMiembros stored procedure, and adds or updates members together with their
 * family link and up to two postal addresses. Every method reads and writes the controls of
 * window, which must be set first. Each database statement commits on its own, with no
 * transaction. selectionChanged copies a grid row into the form and stores its id in
 * idMiembroSelect for modificarFunc, and LimpiarCampos returns the form to add mode. Both write
 * paths call nuevaDir for addresses and end with Load_Miembros.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Configuration;
using System.Data.SqlClient;
using System.Windows.Media.Media3D;
using static System.Net.Mime.MediaTypeNames;
using Proyecto1_BD.Proyecto1BDDataSetTableAdapters;
using System.Windows.Data;

namespace Proyecto1_BD
{
    public class MiembrosC
    {
        /// <summary>
        /// The dataset and the adapters below are not created here; they must be assigned before
        /// Load_Membresias or Load_Clubes runs, or those calls throw.
        /// </summary>
        public Proyecto1BDDataSet proyecto1BDDataSet;
        public Proyecto1BDDataSetTableAdapters.MiembrosTableAdapter MiembrosTableAdapter;
        public Proyecto1BDDataSetTableAdapters.MembresiasTableAdapter MembresiasTableAdapter;
        public Proyecto1BDDataSetTableAdapters.ClubesTableAdapter ClubesTableAdapter;

        /// <summary>
        /// Read when the instance is constructed; if the named connection string is missing from
        /// the configuration, the indexer returns null and construction throws.
        /// </summary>
        string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;

        /// <summary>
        /// Id of the member last picked in the grid, set by selectionChanged and used as the key of
        /// every statement in modificarFunc; LimpiarCampos does not reset it.
        /// </summary>
        public int idMiembroSelect;
        public MainWindow window;
        public void loadDias()
        {
            // Items are added in order, so index i holds day i + 1: the write methods store
            // SelectedIndex + 1 and selectionChanged sets SelectedIndex to the stored day minus 1,
            // e.g. day 15 sits at index 14.
            for(int i = 1; i <= 31; i++)
            {
                ComboBoxItem opcion = new ComboBoxItem();
                opcion.Content = i;
                window.miembroFecha.Items.Add(opcion);   
            }
        }

        
        /// <summary>
        /// Updates the selected member: family link, family head if checked, addresses (deleted and
        /// re-inserted), then the member row. Each step commits on its own, so a failure part way
        /// leaves the earlier steps applied.
        /// </summary>
        public void modificarFunc()
        {
            // With all three address boxes filled the form is refused and nothing is written;
            // none, one or two filled boxes pass.
            if(window.dirCasa.Text != "" && window.dirTrabajo.Text != "" && window.dirOtra.Text != "")
            {
                window.errorLabel.Background = Brushes.White;
                window.errorLabel.Content = "Error: Ingrese maximo 2 direcciones.";
            } else
            {

                //update de familia solo si el Checkbox esta abilitado
                try
                {
                    // The one connection is opened and closed around each statement, so each
                    // statement runs and commits on its own.
                    using (SqlConnection Cnn = new SqlConnection(DBConn))
                    {
                        Cnn.Open();
                        //Update MiembroXFamilia
                        using (SqlCommand command = new SqlCommand("UPDATE MiembroXFamilia SET idFam = @idFamilia WHERE idMiemb = @idMiembro", Cnn))
                        {
                            // This only changes an existing link row: a member with no
                            // MiembroXFamilia row gets 0 rows updated and no link is created. The
                            // value is whatever FamiliasCombox shows, since selectionChanged does
                            // not set that combo from the row.
                            command.Parameters.AddWithValue("@idFamilia", window.FamiliasCombox.SelectedValue);
                            command.Parameters.AddWithValue("@idMiembro", idMiembroSelect);

                            int result = command.ExecuteNonQuery();

                            Cnn.Close(); // Close Connection
                        }
                        // IsChecked is a nullable bool, so an indeterminate box (null) is treated
                        // like unchecked and the family head is left as it was.
                        bool? isJefe = window.jefeCheck.IsChecked;
                        if (isJefe == true)
                        {
                            Cnn.Open();
                            // The subquery takes the family from the member's current link, so
                            // this runs after that link is changed and the head is set on the new
                            // family.
                            using (SqlCommand command = new SqlCommand("UPDATE Familias SET jefeDeFamilia = @idMiem WHERE idFamilia = ( SELECT idFam FROM MiembroXFamilia WHERE idMiemb = @idMiem)", Cnn))
                            {
                                command.Parameters.AddWithValue("@idMiem", idMiembroSelect);

                                int result = command.ExecuteNonQuery();

                                Cnn.Close(); // Close Connection
                            }
                        }
                        //Modificacion de direcciones: borrar todas y crear con la nueva info
                        Cnn.Open(); //Delete Direccion
                        // Addresses are replaced wholesale: all rows for the member are deleted
                        // and nuevaDir inserts one per non-empty box, so clearing a box removes
                        // that address.
                        using (SqlCommand command = new SqlCommand("DELETE FROM DireccionesPostales WHERE idMiembroDir = @idMiembro", Cnn))
                        {
                            command.Parameters.AddWithValue("@idMiembro", idMiembroSelect);
                            int result = command.ExecuteNonQuery();
                            Cnn.Close(); //Close conn
                            // Closed first because nuevaDir opens its own connection; an insert
                            // error there reaches the catch below with the delete already
                            // committed.
                            nuevaDir(idMiembroSelect);
                        }

                        Cnn.Open();

                        using (SqlCommand command = new SqlCommand("UPDATE Miembros " +
                            "SET nombre=@nombre, apellido1=@apellido1, apellido2=@apellido2, email=@email, telefono=@telefono, clubRegistrado=@clubReg, membresia=@membresia, diaPago=@diaPago " +
                            "WHERE idMiembro=@idMiembro" , Cnn))
                        {
                            command.Parameters.AddWithValue("@idMiembro", idMiembroSelect);
                            command.Parameters.AddWithValue("@nombre", window.miembroNomBox.Text);
                            command.Parameters.AddWithValue("@apellido1", window.miembroApe1.Text);
                            command.Parameters.AddWithValue("@apellido2", window.miembroApe2.Text);
                            command.Parameters.AddWithValue("@email", window.miembroEmail.Text);
                            command.Parameters.AddWithValue("@telefono", window.miembroTelBox.Text);
                            // Payment day from the day combo's position, e.g. index 0 gives 1;
                            // with nothing selected, index -1 gives 0.
                            command.Parameters.AddWithValue("@diaPago", window.miembroFecha.SelectedIndex+1);

                            command.Parameters.AddWithValue("@clubReg", window.miembroClub.SelectedValue);
                            command.Parameters.AddWithValue("@membresia", window.miembroMembresia.SelectedValue);


                            int result = command.ExecuteNonQuery();
                            Cnn.Close(); // Close Connection
                        }

                        



                        Load_Miembros();
                    }
                }
                catch
                {
                    // Any failure, from opening the connection to the last update, lands here with
                    // one message that does not say which step failed.
                    MessageBox.Show("Fallo al actualizar!");
                }
            }
        }
        /// <summary>
        /// Inserts one DireccionesPostales row per non-empty box for member insertedID: dirCasa
        /// gets type 1, dirTrabajo 2 and dirOtra 3. With all boxes empty nothing is inserted. It
        /// has no catch, so errors go to the caller and rows already inserted stay.
        /// </summary>
        public void nuevaDir(int insertedID)
        {
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                Cnn.Open();
                using (SqlCommand command = new SqlCommand("INSERT INTO DireccionesPostales (idMiembroDir, tipoDireccion, direccionExacta) " +
                    "VALUES (@idMDir,@tipoDir,@dirExacta);", Cnn))
                {
                    if (window.dirCasa.Text != "")
                    {
                        command.Parameters.AddWithValue("@idMDir", insertedID);
                        command.Parameters.AddWithValue("@tipoDir", 1);
                        command.Parameters.AddWithValue("@dirExacta", window.dirCasa.Text);

                        int result = command.ExecuteNonQuery();
                        // Clearing lets the next block add the same three names again; without it
                        // a second parameter of each name would be added to the reused command.
                        command.Parameters.Clear();
                    }
                    if (window.dirTrabajo.Text != "")
                    {
                        command.Parameters.AddWithValue("@idMDir", insertedID);
                        command.Parameters.AddWithValue("@tipoDir", 2);
                        command.Parameters.AddWithValue("@dirExacta", window.dirTrabajo.Text);

                        int result = command.ExecuteNonQuery();
                        command.Parameters.Clear();
                    }
                    if (window.dirOtra.Text != "")
                    {
                        command.Parameters.AddWithValue("@idMDir", insertedID);
                        command.Parameters.AddWithValue("@tipoDir", 3);
                        command.Parameters.AddWithValue("@dirExacta", window.dirOtra.Text);

                        int result = command.ExecuteNonQuery();
                        command.Parameters.Clear();
                    }
                    Cnn.Close();
                }
            }
        }

        /// <summary>
        /// Adds a member in three steps, each committed on its own: the Miembros row, then the
        /// family link (creating a family first when a name is typed), then the addresses. A
        /// failing step shows its message and returns, so earlier steps stay, e.g. a member can be
        /// saved with no family link.
        /// </summary>
        public void agregarFunc() 
        {
            if (window.dirCasa.Text != "" && window.dirTrabajo.Text != "" && window.dirOtra.Text != "")
            {
                window.errorLabel.Background = Brushes.White;
                window.errorLabel.Content = "Error: Ingrese maximo 2 direcciones.";
            } else if(window.FamiliaAddBox.Text != "" && window.FamiliasCombox.Items.Cast<DataRowView>().Any(fila => fila["nombreFam"].ToString() == window.FamiliaAddBox.Text))
            {
                // The check compares the typed text exactly and case-sensitively with nombreFam of
                // each row in FamiliasCombox, so it only sees families loaded into that combo.
                MessageBox.Show("Error: Ya existe una Familia con ese nombre.");
            }
            else
            {
                window.errorLabel.Background = Brushes.Transparent;
                window.errorLabel.Content = "";

                //Insert into Miembros, return id generado
                int insertedID;
                using (SqlConnection Cnn = new SqlConnection(DBConn))
                {
                    //Llenado de tabla Miembros
                    try 
                    { 
                        Cnn.Open();
                        // The batch returns SCOPE_IDENTITY, the identity generated by this insert;
                        // casting it to int in SQL lets ExecuteScalar's result be unboxed with
                        // (int).
                        using (SqlCommand command = new SqlCommand("INSERT INTO Miembros (nombre, apellido1, apellido2, email, telefono, clubRegistrado, membresia,diaPago) " +
                            "VALUES (@nombre, @apellido1, @apellido2,@email, @telefono, @clubReg,@membresia, @diaPago); " +
                            "SELECT CAST(scope_identity() AS int)", Cnn))
                        {
                            command.Parameters.AddWithValue("@nombre", window.miembroNomBox.Text);
                            command.Parameters.AddWithValue("@apellido1", window.miembroApe1.Text);
                            command.Parameters.AddWithValue("@apellido2", window.miembroApe2.Text);
                            command.Parameters.AddWithValue("@email", window.miembroEmail.Text);
                            command.Parameters.AddWithValue("@telefono", window.miembroTelBox.Text);
                            command.Parameters.AddWithValue("@clubReg", window.miembroClub.SelectedValue);
                            command.Parameters.AddWithValue("@membresia", window.miembroMembresia.SelectedValue);
                            command.Parameters.AddWithValue("@diaPago", window.miembroFecha.SelectedIndex + 1);

                            // insertedID is definitely assigned past this try only because the
                            // catch returns.
                            insertedID = (int)command.ExecuteScalar();

                            Cnn.Close(); // Close Connection
                        }
                    } 
                    catch
                    {
                        MessageBox.Show("Fallo al insertar Miembro!");
                        return;
                    }

                    //Check si ocupa llenar tabla Familias
                    try 
                    { 
                        Cnn.Open();
                        using (SqlCommand command = new SqlCommand("INSERT INTO MiembroXFamilia (idMiemb, idFam) " +
                            "VALUES (@idMiembro, @idFamilia);", Cnn))
                        {
                            int insertedFamID;
                            // A typed name creates a Familias row headed by the new member, and
                            // the link below then points to it; both statements share the open
                            // connection.
                            if (window.FamiliaAddBox.Text != ""){
                                using (SqlCommand command2 = new SqlCommand("INSERT INTO Familias (nombreFam, jefeDeFamilia) " +
                                                            "VALUES(@nomFam, @jefeFam); " +
                                                            "SELECT CAST(scope_identity() AS int)", Cnn))
                                {
                                    command2.Parameters.AddWithValue("@nomFam", window.FamiliaAddBox.Text);
                                    command2.Parameters.AddWithValue("@jefeFam", insertedID);
                                    insertedFamID = (int)command2.ExecuteScalar();
                                }
                            }
                            else
                            {
                                // Without a new name the member joins the family chosen in the
                                // combo; this cast throws if no family is selected.
                                insertedFamID = (int)window.FamiliasCombox.SelectedValue;
                            }
                            command.Parameters.AddWithValue("@idMiembro", insertedID);
                            command.Parameters.AddWithValue("@idFamilia", insertedFamID);

                            int result = command.ExecuteNonQuery();

                            Cnn.Close(); // Close Connection
                        }
                    }
                    catch
                    {
                        // Also reached when the new family was inserted but the link failed; the
                        // member row remains either way.
                        MessageBox.Show("Fallo al insertar Familia");
                        return;
                    }

                    //Tabla Direcciones Postales
                    try
                    {
                        // Addresses go last because they need the member id from the first step.
                        nuevaDir(insertedID);
                       
                        // Clearing only after all steps succeed keeps the typed values in the form
                        // when a step fails.
                        LimpiarCampos();
                        Load_Miembros();
                    }
                    catch
                    {
                        MessageBox.Show("Fallo al insertar Direcciones!");
                        return;
                    }
                    

                }
            }
        }

        /// <summary>
        /// Clears the form first, so a deselected grid (index -1) leaves an empty form in add mode.
        /// </summary>
        public void selectionChanged()
        {
            LimpiarCampos();
            if (window.miembrosDG.SelectedIndex >= 0)
            {
                DataRowView selectedItem = window.miembrosDG.SelectedItem as DataRowView;
                // Columns are read by position, so the form depends on the order getMiembros
                // returns: 0 club, 1 name, 2 and 3 surnames, 4 phone, 5 email, 6 payment day, 7
                // membership, 8 to 10 the three addresses, 11 member id.
                window.miembroClub.SelectedValue = selectedItem.Row[0].ToString();
                window.miembroNomBox.Text = selectedItem.Row[1].ToString();
                window.miembroApe1.Text = selectedItem.Row[2].ToString();
                window.miembroApe2.Text = selectedItem.Row[3].ToString();
                window.miembroTelBox.Text = selectedItem.Row[4].ToString();
                window.miembroEmail.Text = selectedItem.Row[5].ToString();
                // The stored day maps back to a combo position, e.g. day 1 gives index 0; the cast
                // needs the column to hold an int.
                window.miembroFecha.SelectedIndex = (int)selectedItem.Row[6] -1;

                window.miembroMembresia.SelectedValue = selectedItem.Row[7].ToString();
                // A NULL address becomes an empty box, since DBNull.ToString returns an empty
                // string, so modificarFunc will not re-insert it.
                window.dirCasa.Text = selectedItem.Row[8].ToString();
                window.dirTrabajo.Text = selectedItem.Row[9].ToString();
                window.dirOtra.Text = selectedItem.Row[10].ToString();
                idMiembroSelect = (int)selectedItem.Row[11];

                // Edit mode locks the surnames and the new-family box and enables only
                // ModificarBtn; jefeCheck and FamiliasCombox are not loaded from the row.
                window.miembroApe1.IsEnabled = false;
                window.miembroApe2.IsEnabled = false;
                window.ModificarBtn.IsEnabled = true;
                window.AgregarBtn.IsEnabled = false;
                window.FamiliaAddBox.IsEnabled = false;


            }
        }
        /// <summary>
        /// Returns the form to add mode with empty boxes and day 1 (index 0); the club, membership
        /// and family combos keep their selection.
        /// </summary>
        public void LimpiarCampos()
        {
            window.miembroNomBox.Text = "";
            window.miembroApe1.Text = "";
            window.miembroApe2.Text = "";
            window.miembroEmail.Text = "";
            window.miembroTelBox.Text = "";
            window.jefeCheck.IsChecked = false;
            window.miembroFecha.SelectedIndex = 0;

            window.miembroApe1.IsEnabled = true;
            window.miembroApe2.IsEnabled = true;
            window.ModificarBtn.IsEnabled = false;
            window.AgregarBtn.IsEnabled = true;
            window.FamiliaAddBox.IsEnabled = true;

            window.dirCasa.Text = "";
            window.dirTrabajo.Text = "";
            window.dirOtra.Text = "";
            window.errorLabel.Background = Brushes.Transparent;
            window.errorLabel.Content = "";

            window.FamiliaAddBox.Text = "";
        }

        /// <summary>
        /// Fill opens and closes the connection itself, so no Open call is needed; each call binds
        /// a new DataTable's default view to the grid.
        /// </summary>
        public void Load_Miembros()
        {
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                using (SqlCommand command = new SqlCommand("getMiembros", Cnn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter sda = new SqlDataAdapter(command))
                    {
                        DataTable dtable = new DataTable();
                        sda.Fill(dtable);
                        window.miembrosDG.ItemsSource = dtable.DefaultView;
                    }
                }
            }
        }


        public void Load_Membresias()
        {
            // After filling the typed table, the current item of the window's view source moves to
            // its first row; FindResource throws if that key is not defined.
            this.MembresiasTableAdapter.Fill(this.proyecto1BDDataSet.Membresias);
            System.Windows.Data.CollectionViewSource membresiasViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("membresiasViewSource")));
            membresiasViewSource.View.MoveCurrentToFirst();
        }

        public void Load_Clubes()
        {
            this.ClubesTableAdapter.Fill(this.proyecto1BDDataSet.Clubes);
            System.Windows.Data.CollectionViewSource clubesViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("clubesViewSource")));
            clubesViewSource.View.MoveCurrentToFirst();
        }

        public void Load_Familias()
        {
            // Unlike the other loaders, this builds its own adapter on each call instead of using
            // a field.
            FamiliasTableAdapter familiasTableAdapter1 = new FamiliasTableAdapter();
            familiasTableAdapter1.Fill(this.proyecto1BDDataSet.Familias);
            System.Windows.Data.CollectionViewSource familiasViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("familiasViewSource")));
            familiasViewSource.View.MoveCurrentToFirst();
        }
    }


}
