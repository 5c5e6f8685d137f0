using System;
using System.Windows.Forms;


/// <summary>
/// Выбор диапазона частот (параметры сканирования)
/// </summary>
public sealed partial class ParameterDialog : Form  {
    /// <summary>
    /// Режим (набор параметров), который редактируется
    /// </summary>
    private AppConfig.ViewMode viewMode;

    /// <summary>
    /// Конструктор
    /// </summary>
    public ParameterDialog(int mode)  {
        InitializeComponent();

        if (!AppConfig.IsWindows)  {
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            AppConfig.ApplyControlStyles(Controls);
        }

        // mode is cast without a range check. Any value other than A1 edits XyRange.
        viewMode = (AppConfig.ViewMode)mode;
    }

    
    /// <summary>
    /// Обработчик события - загрузка формы
    /// </summary>
    private void FormVectorParametrs_Load(object sender, EventArgs e)  {
        if (viewMode == AppConfig.ViewMode.A1)  {
            // An empty setting leaves every field at its default.
            if (AppConfig.UvRange.Length > 0)  {
                // The stored string must hold at least six numbers separated by comma or
                // semicolon, in the order time 1, time 2, start 1, start 2, stop 1, stop 2. Fewer
                // parts throw IndexOutOfRangeException. The numbers have a decimal point, as Ok_Click
                // writes them; other text throws, and so does a value above 0.9999.
                string[] array = AppConfig.UvRange.Split(new char[] { ',', ';' });
                p11.Value = System.Convert.ToDecimal(array[0], System.Globalization.CultureInfo.InvariantCulture);
                p12.Value = System.Convert.ToDecimal(array[1], System.Globalization.CultureInfo.InvariantCulture);
                p21.Value = System.Convert.ToDecimal(array[2], System.Globalization.CultureInfo.InvariantCulture);
                p22.Value = System.Convert.ToDecimal(array[3], System.Globalization.CultureInfo.InvariantCulture);
                p31.Value = System.Convert.ToDecimal(array[4], System.Globalization.CultureInfo.InvariantCulture);
                p32.Value = System.Convert.ToDecimal(array[5], System.Globalization.CultureInfo.InvariantCulture);
            }
        } else { 
            if (AppConfig.XyRange.Length > 0)  {
                string[] array = AppConfig.XyRange.Split(new char[] { ',', ';' });
                p11.Value = System.Convert.ToDecimal(array[0], System.Globalization.CultureInfo.InvariantCulture);
                p12.Value = System.Convert.ToDecimal(array[1], System.Globalization.CultureInfo.InvariantCulture);
                p21.Value = System.Convert.ToDecimal(array[2], System.Globalization.CultureInfo.InvariantCulture);
                p22.Value = System.Convert.ToDecimal(array[3], System.Globalization.CultureInfo.InvariantCulture);
                p31.Value = System.Convert.ToDecimal(array[4], System.Globalization.CultureInfo.InvariantCulture);
                p32.Value = System.Convert.ToDecimal(array[5], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }


    /// <summary>
    /// Обработчик события - Нажали кнопку <OK>
    /// </summary>
    private void Ok_Click(object sender, EventArgs e)  {
        if (viewMode == AppConfig.ViewMode.A1)  {
            // This is written in the same order Load reads it, separated by commas. Changing only
            // one side shifts the fields.
            AppConfig.UvRange = AppConfig.ToDecimalPoint(p11.Value.ToString()) + @"," + AppConfig.ToDecimalPoint(p12.Value.ToString()) + "," +
                            AppConfig.ToDecimalPoint(p21.Value.ToString()) + @"," + AppConfig.ToDecimalPoint(p22.Value.ToString()) + "," +
                            AppConfig.ToDecimalPoint(p31.Value.ToString()) + @"," + AppConfig.ToDecimalPoint(p32.Value.ToString());
        } else  {
            AppConfig.XyRange = AppConfig.ToDecimalPoint(p11.Value.ToString()) + @"," + AppConfig.ToDecimalPoint(p12.Value.ToString()) + "," +
                            AppConfig.ToDecimalPoint(p21.Value.ToString()) + @"," + AppConfig.ToDecimalPoint(p22.Value.ToString()) + "," +
                            AppConfig.ToDecimalPoint(p31.Value.ToString()) + @"," + AppConfig.ToDecimalPoint(p32.Value.ToString());
        }
        // Ok has no DialogResult of its own, so this line is what closes the modal dialog with OK.
        DialogResult = DialogResult.OK;
    }


    /// <summary>
    /// Обработчик события - нажали на клавишу ESC
    /// </summary>
    private void FormVectorParametrs_KeyUp(object sender, KeyEventArgs e)  {
        if (!this.Enabled || !KeyPreview) return;
        // Escape also triggers CancelButton, and both paths give Cancel.
        if (e.KeyCode == Keys.Escape) DialogResult = DialogResult.Cancel;
    }


    /// <summary>
    /// Освобождает занятые формой ресурсы
    /// </summary>
    /// <param name="disposing">Надо ли освобождать неуправляемые ресурсы</param>
    protected override void Dispose(bool disposing)  {
        if (disposing && (components != null))  {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
