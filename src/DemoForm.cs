/*
 * Sets up a 640 by 480 window with a 200-pixel info panel docked on its right edge. The panel
 * holds a title label, six stacked labels and a start button. The class also declares small value
 * types and holds lists of bitmaps, particles, actors and sounds, along with a timer and a random
 * source. The constructor builds the controls once through InitializeComponent, and Dispose
 * releases the components container before the base form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Media;
using System.Windows.Forms;

    public sealed partial class DemoForm : Form
    {
        /// <summary>
        /// Integer grid coordinates, used as the position of both sprites and actors.
        /// </summary>
        private struct GridPoint
        {
            public int X;
            public int Y;
        }

        private struct Particle
        {
            public DemoForm.ParticleImage Image;
            public DemoForm.Velocity Velocity;
            public Color Tint;
            public float Life;
            public float Size;
        }

        private enum Scene
        {
            EXPLOSION = 0,
            SPECTROMETER = 1,
            GREEN_LED = 2,
            RED_LED = 3,
            ALTELIX_LOGO = 4,
            BROKEN_BULB = 5,
            PRISM = 6,
            NYAN_CAT = 7
        }

        private struct Sprite
        {
            public int Id;
            public DemoForm.GridPoint Position;
            public int Frame;
            public bool Visible;
            public bool Active;
            public int Width;
            public int Height;
        }

        private struct Actor
        {
            public DemoForm.GridPoint Position;
            public bool IsAlive;
            public bool IsHit;
            public int Health;
            public int Score;
            public int Speed;
            public int Direction;
            public int Timer;
            public int Counter;
        }

        /// <summary>
        /// Per-particle motion as fractional X and Y deltas.
        /// </summary>
        private struct Velocity
        {
            public float DX;
            public float DY;
        }

        /// <summary>
        /// The picture a particle shows: an index into bitmaps.
        /// </summary>
        private enum ParticleImage
        {
            Spark = 0
        }

 

        private List<Bitmap> bitmaps = new List<Bitmap>();
        private List<DemoForm.Particle> particles = new List<DemoForm.Particle>();
        private List<DemoForm.Actor> actors = new List<DemoForm.Actor>();
        private List<SoundPlayer> sounds = new List<SoundPlayer>();
        private DemoForm.Sprite playerSprite;
        private DemoForm.Sprite bonusSprite;
        private int score;
        private int level;
        private int spawnCounter;
        private int frameCounter;
        private Timer gameTimer = new Timer();
        private Random random = new Random();
        private int pointerX;
        private int pointerY;
        private bool isRunning;
        private IContainer components;
        private GroupBox infoGroupBox;
        private Label titleLabel;
        private Button startButton;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;

        public DemoForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Layout is suspended on the group box and the form while controls are placed, so it is
        /// applied in one pass when it resumes at the end. The labels stack 20 pixels apart from y
        /// = 48, which puts label6 at 148 and leaves the button at 176 just below it.
        /// DoubleBuffered paints through an off-screen buffer, and KeyPreview sends key events to
        /// the form before the focused control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.infoGroupBox = new GroupBox();
            this.titleLabel = new Label();
            this.startButton = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.infoGroupBox.SuspendLayout();
            this.SuspendLayout();
            Label[] labels = { this.label1, this.label2, this.label3, this.label4, this.label5, this.label6 };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].AutoSize = true;
                labels[i].Location = new Point(12, 48 + i * 20);
                this.infoGroupBox.Controls.Add(labels[i]);
            }
            this.titleLabel.AutoSize = true;
            this.titleLabel.Location = new Point(12, 20);
            this.startButton.Location = new Point(12, 176);
            this.startButton.Size = new Size(100, 25);
            this.infoGroupBox.Controls.Add(this.titleLabel);
            this.infoGroupBox.Controls.Add(this.startButton);
            this.infoGroupBox.Dock = DockStyle.Right;
            this.infoGroupBox.Width = 200;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.infoGroupBox);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.infoGroupBox.ResumeLayout(false);
            this.infoGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the managed path, with disposing true, touches the container, and the null
            // check skips it if it was never created.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
