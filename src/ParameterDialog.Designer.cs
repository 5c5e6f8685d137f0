using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Выбор диапазона частот (параметры сканирования)
/// </summary>
public sealed partial class ParameterDialog : Form  {
    /// <summary>
    /// Контейнер
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Метод, автоматически созданный конструктором форм Windows
    /// </summary>
    private void InitializeComponent()  {
        this.p11 = new System.Windows.Forms.NumericUpDown();
        this.p21 = new System.Windows.Forms.NumericUpDown();
        this.p31 = new System.Windows.Forms.NumericUpDown();
        this.p32 = new System.Windows.Forms.NumericUpDown();
        this.p22 = new System.Windows.Forms.NumericUpDown();
        this.p12 = new System.Windows.Forms.NumericUpDown();
        this.Cansel = new System.Windows.Forms.Button();
        this.Ok = new System.Windows.Forms.Button();
        this.p12Lab = new System.Windows.Forms.Label();
        this.p22Lab = new System.Windows.Forms.Label();
        this.p32Lab = new System.Windows.Forms.Label();
        this.p1Lab = new System.Windows.Forms.Label();
        this.p2Lab = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.p11)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.p21)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.p31)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.p32)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.p22)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.p12)).BeginInit();
        this.SuspendLayout();
        // 
        // p11
        // 
        this.p11.DecimalPlaces = 4;
        this.p11.Location = new System.Drawing.Point(75, 25);
        this.p11.Maximum = new decimal(new int[] {
        9999,
        0,
        0,
        262144});
        this.p11.Name = "p11";
        this.p11.Size = new System.Drawing.Size(61, 20);
        this.p11.TabIndex = 0;
        // 
        // p21
        // 
        this.p21.DecimalPlaces = 4;
        this.p21.Location = new System.Drawing.Point(75, 51);
        this.p21.Maximum = new decimal(new int[] {
        9999,
        0,
        0,
        262144});
        this.p21.Name = "p21";
        this.p21.Size = new System.Drawing.Size(61, 20);
        this.p21.TabIndex = 1;
        // 
        // p31
        // 
        this.p31.DecimalPlaces = 4;
        this.p31.Location = new System.Drawing.Point(75, 77);
        this.p31.Maximum = new decimal(new int[] {
        9999,
        0,
        0,
        262144});
        this.p31.Name = "p31";
        this.p31.Size = new System.Drawing.Size(61, 20);
        this.p31.TabIndex = 2;
        // 
        // p32
        // 
        this.p32.DecimalPlaces = 4;
        this.p32.Location = new System.Drawing.Point(142, 77);
        this.p32.Maximum = new decimal(new int[] {
        9999,
        0,
        0,
        262144});
        this.p32.Name = "p32";
        this.p32.Size = new System.Drawing.Size(61, 20);
        this.p32.TabIndex = 5;
        // 
        // p22
        // 
        this.p22.DecimalPlaces = 4;
        this.p22.Location = new System.Drawing.Point(142, 51);
        this.p22.Maximum = new decimal(new int[] {
        9999,
        0,
        0,
        262144});
        this.p22.Name = "p22";
        this.p22.Size = new System.Drawing.Size(61, 20);
        this.p22.TabIndex = 4;
        // 
        // p12
        // 
        this.p12.DecimalPlaces = 4;
        this.p12.Location = new System.Drawing.Point(142, 25);
        this.p12.Maximum = new decimal(new int[] {
        9999,
        0,
        0,
        262144});
        this.p12.Name = "p12";
        this.p12.Size = new System.Drawing.Size(61, 20);
        this.p12.TabIndex = 3;
        // 
        // Cansel
        // 
        this.Cansel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.Cansel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Cansel.Image = ((System.Drawing.Image)(ResourceStrings2.BitmapResource17()));
        this.Cansel.Location = new System.Drawing.Point(112, 116);
        this.Cansel.Name = "Cansel";
        this.Cansel.Size = new System.Drawing.Size(94, 28);
        this.Cansel.TabIndex = 47;
        this.Cansel.UseVisualStyleBackColor = true;
        // 
        // Ok
        // 
        this.Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.Ok.Image = ((System.Drawing.Image)(ResourceStrings2.BitmapResource20()));
        this.Ok.Location = new System.Drawing.Point(12, 116);
        this.Ok.Name = "Ok";
        this.Ok.Size = new System.Drawing.Size(94, 28);
        this.Ok.TabIndex = 46;
        this.Ok.UseVisualStyleBackColor = true;
        this.Ok.Click += new System.EventHandler(this.Ok_Click);
        // 
        // p12Lab
        // 
        this.p12Lab.AutoSize = true;
        this.p12Lab.Location = new System.Drawing.Point(12, 27);
        this.p12Lab.Name = "p12Lab";
        this.p12Lab.Size = new System.Drawing.Size(43, 13);
        this.p12Lab.TabIndex = 48;
        this.p12Lab.Text = "Время:";
        // 
        // p22Lab
        // 
        this.p22Lab.AutoSize = true;
        this.p22Lab.Location = new System.Drawing.Point(12, 53);
        this.p22Lab.Name = "p22Lab";
        this.p22Lab.Size = new System.Drawing.Size(43, 13);
        this.p22Lab.TabIndex = 49;
        this.p22Lab.Text = "Старт:";
        // 
        // p32Lab
        // 
        this.p32Lab.AutoSize = true;
        this.p32Lab.Location = new System.Drawing.Point(12, 79);
        this.p32Lab.Name = "p32Lab";
        this.p32Lab.Size = new System.Drawing.Size(43, 13);
        this.p32Lab.TabIndex = 50;
        this.p32Lab.Text = "Стоп:";
        // 
        // p1Lab
        // 
        this.p1Lab.AutoSize = true;
        this.p1Lab.Location = new System.Drawing.Point(94, 9);
        this.p1Lab.Name = "p1Lab";
        this.p1Lab.Size = new System.Drawing.Size(12, 13);
        this.p1Lab.TabIndex = 51;
        this.p1Lab.Text = "1:";
        // 
        // p2Lab
        // 
        this.p2Lab.AutoSize = true;
        this.p2Lab.Location = new System.Drawing.Point(161, 9);
        this.p2Lab.Name = "p2Lab";
        this.p2Lab.Size = new System.Drawing.Size(12, 13);
        this.p2Lab.TabIndex = 52;
        this.p2Lab.Text = "2:";
        // 
        // FormVectorPatametrs
        // 
        this.AcceptButton = this.Ok;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.Cansel;
        this.ClientSize = new System.Drawing.Size(218, 155);
        this.ControlBox = false;
        this.Controls.Add(this.p2Lab);
        this.Controls.Add(this.p1Lab);
        this.Controls.Add(this.p32Lab);
        this.Controls.Add(this.p22Lab);
        this.Controls.Add(this.p12Lab);
        this.Controls.Add(this.Cansel);
        this.Controls.Add(this.Ok);
        this.Controls.Add(this.p32);
        this.Controls.Add(this.p22);
        this.Controls.Add(this.p12);
        this.Controls.Add(this.p31);
        this.Controls.Add(this.p21);
        this.Controls.Add(this.p11);
        this.KeyPreview = true;
        this.Name = "FormVectorPatametrs";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Парметры развертки";
        this.Load += new System.EventHandler(this.FormVectorParametrs_Load);
        this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormVectorParametrs_KeyUp);
        ((System.ComponentModel.ISupportInitialize)(this.p11)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.p21)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.p31)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.p32)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.p22)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.p12)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    /// <summary>
    /// The rows are time, start and stop, and the second digit is channel 1 or 2. Maximum has a
    /// decimal scale of 4, so each field takes 0 to 0.9999.
    /// </summary>
    private NumericUpDown p11;
    private NumericUpDown p21;
    private NumericUpDown p31;
    private NumericUpDown p32;
    private NumericUpDown p22;
    private NumericUpDown p12;
    private Button Cansel;
    private Button Ok;
    private Label p12Lab;
    private Label p22Lab;
    private Label p32Lab;
    private Label p1Lab;
    private Label p2Lab;
}
