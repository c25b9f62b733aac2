/*
 * Shows payments and adds new ones for the main window: Load_Pagos fills pagosDG from the getPagos
 * stored procedure, Load_Metodos fills the payment-method table behind metodosPagoViewSource, and
 * agregarPago inserts a row from the form and then reloads the grid. window, the dataset and the
 * adapter must be assigned before these calls.
 */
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
    class pagosC
    {
        string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        public MainWindow window;
        public Proyecto1BDDataSet proyecto1BDDataSet;
        public Proyecto1BDDataSetTableAdapters.MetodosPagoTableAdapter proyecto1BDDataSetMetodosPagoTableAdapter;
        public void Load_Pagos()
        {
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                using (SqlCommand command = new SqlCommand("getPagos", Cnn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter sda = new SqlDataAdapter(command))
                    {
                        DataTable dtable = new DataTable();
                        sda.Fill(dtable);
                        window.pagosDG.ItemsSource = dtable.DefaultView;
                    }
                }
                Cnn.Close();
            }
        }
        public void Load_Metodos()
        {
            // After filling, the method view is moved to its first row.
            this.proyecto1BDDataSetMetodosPagoTableAdapter.Fill(this.proyecto1BDDataSet.MetodosPago);
            System.Windows.Data.CollectionViewSource metodosPagoViewSource = ((System.Windows.Data.CollectionViewSource)(window.FindResource("metodosPagoViewSource")));
            metodosPagoViewSource.View.MoveCurrentToFirst();
        }

        public void agregarPago()
        {
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                try
                {
                    Cnn.Open();
                    using (SqlCommand command = new SqlCommand("INSERT INTO Pagos (miembroPago, fechaPago, metodoPago) " +
                        "VALUES (@miemb, @fecha, @metodo);", Cnn))
                    {
                        command.Parameters.AddWithValue("@miemb", window.pagosMiembroBox.SelectedValue);
                        // SelectedDate is null when no date is picked; a parameter with a null
                        // value is not sent, so the insert fails and the catch below shows its
                        // message.
                        command.Parameters.AddWithValue("@fecha", window.pagoFechaBox.SelectedDate);
                        command.Parameters.AddWithValue("@metodo", window.pagoMetodoBox.SelectedValue);

                        int result = command.ExecuteNonQuery();

                        Cnn.Close();
                    }
                    // Reloaded only after a successful insert, so the new payment shows in the
                    // grid.
                    Load_Pagos();
                }
                catch
                {
                    MessageBox.Show("Fallo al insertar Pago!");
                    return;
                }
            }
        }

        public void Limpiar_Campos()
        {
            // Resets the form to no date and the first member and method.
            window.pagoFechaBox.SelectedDate = null;
            window.pagoMetodoBox.SelectedIndex = 0;
            window.pagosMiembroBox.SelectedIndex = 0;
        }
    }
}
