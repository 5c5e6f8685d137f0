using System;
using System.Drawing;
using System.Windows.Forms;


/// <summary>
/// Pop-up palette with hue running left to right and brightness top to bottom, at full saturation.
/// The window closes itself after a timer countdown, on Escape, on a click in the palette or on the
/// button.
/// </summary>
internal sealed class ColorPicker : IDisposable  {
    /// <summary>
    /// Структура "цвет"
    /// </summary>
    struct RgbColor  {
        public double Red;
        public double Green;
        public double Blue;
    }

    private Form frm;
    private PictureBox paletteBox = null;
    private Label previewLabel = null;
    private Button listButton = null;
    private Timer closeTimer = null;
    private int ticksToClose;

    /// <summary>
    /// Создаёт объект Bitmap
    /// </summary>
    private Bitmap palette = new Bitmap(360, 100);
    private int popupWidth = 200;
    public Color SelectedColor = Color.Red;

    /// <summary>
    /// Конструктор
    /// </summary>
    public ColorPicker(int width)  {
        //Создаёт цветовую палитру
        Graphics g = Graphics.FromImage(palette);
        // The palette covers popupWidth - 20 columns, the same width ShowPopup gives the PictureBox. The
        // Bitmap itself stays 360 by 100.
        popupWidth = width;
        //360 - тон
        float max = popupWidth - 20;
        for (int i = 0; i < max; i++)  {
            //100 - яркость
            for (int j = 0; j < 100; j++)  {
                // Column i maps to hue i / (popupWidth - 20) * 360, and row j maps to brightness 255 * (100
                // - j) / 100, already on the 0..255 scale Color.FromArgb expects. For width 200,
                // column 90 gives hue 180 and row 50 gives 127.5.
                RgbColor c = HsbToRgb(i / max * 360, 1, 255f * (100 - j) / 100);
                //С помощью объекта Pen используется метод DrawRectangle для формирования объекта в графическом буфере
                using Pen myPen = new Pen(Color.FromArgb((int)c.Red, (int)c.Green, (int)c.Blue));
                g.DrawRectangle(myPen, i, j, 1, 1);
            }
        }
        g.Dispose();

        // With Interval 100 each tick is about 0.1 s. ticksToClose holds the ticks left before the popup
        // closes.
        closeTimer = new Timer();
        closeTimer.Enabled = false;
        closeTimer.Interval = 100;
        closeTimer.Tick += new EventHandler(CloseTimer_Tick);
    }


    /// <summary>
    /// Событие выбора цвета
    /// </summary>
    private event EventHandler ColorChangeHandler;


    /// <summary>
    /// Связывает цепочкой делегат (событие), который результат будет получен позже
    /// </summary>
    /// <param name="value">Делегат (событие), для связывания цепочкой</param>
    public void AddChangedHandler(EventHandler value)  {
        // If another thread replaces the handler field between the read and the swap,
        // CompareExchange returns the newer value and the loop retries with it.
        EventHandler handler;
        EventHandler d = ColorChangeHandler;

        do  {
            handler = d;
            EventHandler handler2 = (EventHandler)Delegate.Combine(handler, value);
            d = System.Threading.Interlocked.CompareExchange(ref ColorChangeHandler, handler2, handler);
        } while (d != handler);
    }


    /// <summary>
    /// Разрывает цепочкой связанных делегатов (событий), расположенных после указанного события
    /// </summary>
    /// <param name="value">Делегат (событие), относительно которого разрываем цепочку</param>
    public void RemoveChangedHandler(EventHandler value)  {
        // Delegate.Remove drops the last occurrence of value from the chain. If value is not in
        // the chain, the chain is left as is and the loop ends after one pass.
        EventHandler handler;
        EventHandler d = ColorChangeHandler;
        do  {
            handler = d;
            EventHandler handler2 = (EventHandler)Delegate.Remove(handler, value);
            d = System.Threading.Interlocked.CompareExchange(ref ColorChangeHandler, handler2, handler);
        } while (d != handler);
    }


    /// <summary>
    /// Создаёт окно для выбора цвета
    /// </summary>
    /// <param name="wndLeft">Отступ слева</param>
    /// <param name="wndTop">Отступ сверху</param>
    /// <param name="ownR">Основное окно (Control) от которого вызывается метод Show</param>
    public void ShowPopup(int wndLeft, int wndTop, IWin32Window ownR)  {
        // flagWndNew ends up false only when the form is built here, and only then is Show called.
        // An already open popup just gets its countdown restarted.
        bool flagWndNew = true;
        if (frm == null)  {
            //Используем form Pf для форм предназначенных для размещения панелей инструментов
            flagWndNew = false;
            frm = new Form();
            frm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            frm.ControlBox = frm.MinimizeBox = frm.MaximizeBox = false;
            frm.StartPosition = FormStartPosition.Manual;
            frm.ShowInTaskbar = false;
            frm.Size = new Size(popupWidth, 145);
            frm.Location = new Point(wndLeft, wndTop);
            frm.KeyUp += new KeyEventHandler(Frm_KeyUp);
            frm.FormClosed += new FormClosedEventHandler(Frm_FormClosed);
            //Мышь в областе окна
            frm.MouseEnter += new EventHandler(Frm_MouseEnter);
            //Мышь за областья окна
            frm.MouseLeave += new EventHandler(Frm_MouseLeave);
            //Фиксировать клавиатуру при открытии для фиксации ESC
            frm.KeyPreview = true;

            paletteBox = new PictureBox();
            paletteBox.Image = palette;
            paletteBox.Size = new Size(popupWidth - 20, 100);
            paletteBox.Location = new Point(10, 10);
            paletteBox.MouseDown += new MouseEventHandler(PaletteBox_MouseDown);
            paletteBox.MouseMove += new MouseEventHandler(PaletteBox_MouseMove);
            paletteBox.MouseLeave += new EventHandler(PaletteBox_MouseLeave);
            paletteBox.Visible = true;

            previewLabel = new Label();
            previewLabel.AutoSize = false;
            previewLabel.Size = new Size(popupWidth - 20 - 50 - 10, 22);
            previewLabel.Location = new Point(10, 115);
            previewLabel.BorderStyle = BorderStyle.FixedSingle;
            previewLabel.BackColor = SelectedColor;
            previewLabel.Visible = true;

            listButton = new Button();
            listButton.Location = new Point(popupWidth - 5 - 50, 115);
            listButton.Size = new Size(50, 22);
            listButton.Text = @"Список";
            listButton.Click += new EventHandler(ListButton_Click);
            listButton.Visible = true;
            if (!AppConfig.IsWindows)  {
                // The height becomes 115 + 22 + 20 = 157, so the button row fits below the
                // palette.
                frm.Height = listButton.Top + listButton.Height + 20;
            }
        }
        else  {
            paletteBox.Location = new Point(10, 10);
        }

        // This is 20 ticks of 100 ms, so the popup closes after about 2 s unless the mouse enters
        // it.
        ticksToClose = 20;
        closeTimer.Enabled = true;

        frm.Controls.AddRange(new Control[] { paletteBox, previewLabel, listButton });

        if (!flagWndNew)  {
            frm.Show(ownR);
        }
    }


    /// <summary>
    /// Обработчик события - таймер
    /// </summary>
    private void CloseTimer_Tick(object sender, EventArgs e)  {
        --ticksToClose;
        if (ticksToClose <= 0)  {
            closeTimer.Enabled = false;
            // Closing the non-modal form raises FormClosed, which clears frm.
            frm.Close();
        }
    }


    /// <summary>
    /// Обработчик события - нажали на кнопку <Список>
    /// </summary>
    private void ListButton_Click(object sender, EventArgs e)  {
        frm.Close();
    }


    /// <summary>
    /// Обработчик события - нажали на клавишу ESC
    /// </summary>
    private void Frm_KeyUp(object sender, KeyEventArgs e)  {
        if (e.KeyCode == Keys.Escape)  {
            frm.Close();
        }
    }


    /// <summary>
    /// Обработчик события - закрыли окно палитры цвета
    /// </summary>
    private void Frm_FormClosed(object sender, EventArgs e)  {
        closeTimer.Enabled = false;
        // Clearing frm makes the next ShowPopup build a new form and new controls.
        frm = null;
    }


    /// <summary>
    /// Обработчик события - наведение мыши "на область окна"
    /// </summary>
    private void Frm_MouseEnter(object sender, EventArgs e)  {
        closeTimer.Enabled = false;
    }


    /// <summary>
    /// Обработчик события - выход мыши "за область окна"
    /// </summary>
    private void Frm_MouseLeave(object sender, EventArgs e)  {
        // After the mouse leaves, the popup closes in about 1 s.
        ticksToClose = 10;
        closeTimer.Enabled = true;
    }


    /// <summary>
    /// Обработчик события - выбор цвета в палитре
    /// </summary>
    private void PaletteBox_MouseDown(object sender, MouseEventArgs e)  {
        // This uses the same mapping as the palette drawing, so the picked colour matches the
        // pixel under the pointer. Handlers run before the form closes and read SelectedColor.
        RgbColor rgb = HsbToRgb(e.X * 360f / (popupWidth - 20), 1, 255f * (100 - e.Y) / 100);
        SelectedColor = Color.FromArgb((int)rgb.Red, (int)rgb.Green, (int)rgb.Blue);
        if (ColorChangeHandler != null) { ColorChangeHandler(this, new System.EventArgs()); }
        frm.Close();
    }


    /// <summary>
    /// Обработчик события - наведение указателя при нажатой кнопке над цветной палитрой
    /// </summary>
    private void PaletteBox_MouseMove(object sender, MouseEventArgs e)  {
        // The countdown stops while the pointer moves over the palette. Only the preview label
        // changes; SelectedColor is kept.
        closeTimer.Enabled = false;
        RgbColor rgb = HsbToRgb(e.X * 360f / (popupWidth - 20), 1, 255f * (100 - e.Y) / 100);
        previewLabel.BackColor = Color.FromArgb((int)rgb.Red, (int)rgb.Green, (int)rgb.Blue);
    }


    /// <summary>
    /// Обработчик события - выход указателя мыши за область Control
    /// </summary>
    private void PaletteBox_MouseLeave(object sender, EventArgs e)  {
        // The preview goes back to the committed colour.
        previewLabel.BackColor = SelectedColor;
    }


    /// <summary>
    /// Перводит палитру цвета из цветовой модели HSB/HSL (оттенок, насыщенность, яркость) в цветовую модель RGB
    /// </summary>
    /// <param name="h">Оттенок (градус)</param>
    /// <param name="s">Насыщенность</param>
    /// <param name="v">Яркость</param>
    /// <returns>Цветовая палитра RGB</returns>
    private RgbColor HsbToRgb(double h, double s, double v)  {
        double r;
        double g;
        double b;
        if (s <= 0)  {
            if ((h < 0) || (h > 360))  {
                r = v;
                g = v;
                b = v;
            } else  {
                r = 0;
                g = 0;
                b = 0;
            }
        } else  {
            double hue = h;
            // 360 degrees is the same hue as 0, so it is folded back to keep the sector below 6.
            if (hue >= 360)  {
                hue = 0;
            }
            // Hue is split into six 60-degree sectors: i is the sector and f is the position
            // inside it. For h = 90 this gives i = 1 and f = 0.5, so with s = 1 the result is r =
            // v/2, g = v, b = 0.
            hue = hue / 60;
            long i = (long)hue;
            double f = hue - i;
            double p = v * (1 - s);
            double q = v * (1 - s * f);
            double t = v * (1 - s * (1 - f));
            switch (i)  {
                case 0:
                    r = v;
                    g = t;
                    b = p;
                    break;
                case 1:
                    r = q;
                    g = v;
                    b = p;
                    break;
                case 2:
                    r = p;
                    g = v;
                    b = t;
                    break;
                case 3:
                    r = p;
                    g = q;
                    b = v;
                    break;
                case 4:
                    r = t;
                    g = p;
                    b = v;
                    break;
                default:
                    r = v;
                    g = p;
                    b = q;
                    break;
            }
        }
        RgbColor rgb;
        rgb.Red = r;
        rgb.Green = g;
        rgb.Blue = b;
        return rgb;
    }


    /// <summary>
    /// Освобождает занятые формой ресурсы
    /// </summary>
    public void Dispose()  {
        // Each member is disposed in its own try, so a failure on one, such as frm being null
        // after the popup closed, does not stop the rest.
        try  {
            frm.Dispose();
        } catch { }
        try  {
            paletteBox.Dispose();
        } catch { }
        try  {
            previewLabel.Dispose();
        } catch { }
        try  {
            listButton.Dispose();
        } catch { }
        try  {
            closeTimer.Dispose();
        } catch { }
        try  {
            palette.Dispose();
        } catch { }
    }
}
