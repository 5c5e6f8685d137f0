/*
 * Shows a paged guide in a fixed tool window next to its owner. Each section is an ordered list of
 * resource keys, and each key resolves to XML markup that ShowPage parses, draws through a
 * MarkupRenderer onto the background image and overlays with buttons and link labels. Pages change
 * through Next and Back, a history stack, broadcasts, and scripts held in page attributes and
 * control clicks. RunScript dispatches semicolon-separated commands to page jumps, class edits or
 * the owner's NavigateTo. A class list kept across pages and sections filters which controls
 * appear and picks conditional branches. LoadSection needs the renderer that Load creates.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.ComponentModel;
using System.Net;

public sealed class ContentForm : Form
{
	private Bitmap pageBitmap;
	/// <summary>
	/// Form height after the previous ShowPage, or zero before the first page; used to keep the
	/// window vertically centred when the height changes.
	/// </summary>
	private int lastHeight;
	/// <summary>
	/// Targets last sent to the owner by Navigate, sent again when the pointer enters the form.
	/// </summary>
	private string[] lastTarget;
	private MarkupRenderer renderer;
	private IContainer components;
	private Button backButton;
	private Button nextButton;
	/// <summary>
	/// Resource keys of the current section in display order; currentPage indexes this list and is
	/// -1 while no page is shown.
	/// </summary>
	private List<string> pages = new List<string>();
	/// <summary>
	/// Stack of page keys left behind by Next and GoToPage; Back pops from its end.
	/// </summary>
	private List<string> history = new List<string>();
	/// <summary>
	/// Controls created for the page on screen, whether made by ShowPage or by the renderer through
	/// AddControl; the next ShowPage removes and disposes of all of them.
	/// </summary>
	private List<Control> addedControls = new List<Control>();
	private int currentPage = -1;
	/// <summary>
	/// Script that a Next click runs instead of advancing; ShowPage sets it from the page's
	/// attributes after each successful parse.
	/// </summary>
	private string nextScript = string.Empty;
	/// <summary>
	/// Lower-case class names. ClassesMatch uses them to decide whether a button or link is shown,
	/// and GoToConditional uses them to choose a branch. LoadSection does not clear them.
	/// </summary>
	private List<string> classes = new List<string>();
	/// <summary>
	/// Section last passed to LoadSection; HandleBroadcast compares incoming section names against
	/// it.
	/// </summary>
	private string sectionName = string.Empty;
	private Font titleFont = new Font(ResourceStrings.Get(-838976947), 16f, FontStyle.Bold);
	private Color titleColor = Color.FromArgb(80, 80, 80);
	private Font textFont = new Font(ResourceStrings.Get(-838976947), 10f, FontStyle.Regular);
	private Color textColor = Color.Black;
	private Font heading1Font = new Font(ResourceStrings.Get(-838976947), 14f, FontStyle.Bold);
	private Font heading2Font = new Font(ResourceStrings.Get(-838976947), 12f, FontStyle.Bold);
	private Font linkFont = new Font(ResourceStrings.Get(-838976947), 11f, FontStyle.Bold | FontStyle.Underline);
	public ContentForm()
	{
		this.InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			AppConfig.ApplyControlStyles(Controls);
		}
	}

	/// <summary>
	/// Creates the renderer at the client width and 1.5 times the client height, and wires both
	/// callbacks. LinkCreated goes to AddControl so that renderer-made controls are removed with
	/// their page, and LinkClicked goes to RunScript. Each named style is then built by joining
	/// fixed resource strings with the text font's name and size, colours turned to text by
	/// ToHexColor, and pixel sizes.
	/// </summary>
	private void ContentForm_Load(object sender, EventArgs e)
	{
		this.renderer = new MarkupRenderer(ClientRectangle.Width, checked((int)(ClientRectangle.Height * 1.5)), BackColor, this.textFont);
		this.renderer.LinkCreated = new MarkupRenderer.LinkCreatedHandler(this.AddControl);
		this.renderer.LinkClicked = new MarkupRenderer.LinkUrlHandler(this.RunScript);
		this.renderer.SetStyle(ResourceStrings.Get(-838937379), ResourceStrings.Get(-838937395) + System.Windows.Forms.Control.DefaultFont.Name + ResourceStrings.Get(-838937422) + this.renderer.ToHexColor(Color.FromArgb(115, 115, 128)) + ResourceStrings.Get(-838937434) + 8.ToString() + ResourceStrings.Get(-838937459));
		this.renderer.SetStyle(ResourceStrings.Get(-838936706), ResourceStrings.Get(-838936725) + this.textFont.Size.ToString() + ResourceStrings.Get(-838936730) + this.textFont.Name + ResourceStrings.Get(-838977536) + this.renderer.ToHexColor(this.textColor) + ResourceStrings.Get(-838936749) + 8.ToString() + ResourceStrings.Get(-838937459));
		this.renderer.SetStyle(ResourceStrings.Get(-838936773), ResourceStrings.Get(-838936784) + this.renderer.ToHexColor(Color.Blue) + ResourceStrings.Get(-838936749) + 8.ToString() + ResourceStrings.Get(-838937459));
		this.renderer.SetStyle(ResourceStrings.Get(-838978060), ResourceStrings.Get(-838936725) + this.textFont.Size.ToString() + ResourceStrings.Get(-838936730) + this.textFont.Name + ResourceStrings.Get(-838977536) + this.renderer.ToHexColor(Color.Blue) + ResourceStrings.Get(-838936749) + 8.ToString() + ResourceStrings.Get(-838937459));
		this.renderer.SetStyle(ResourceStrings.Get(-838936822), ResourceStrings.Get(-838937395) + System.Windows.Forms.Control.DefaultFont.Name + ResourceStrings.Get(-838937422) + this.renderer.ToHexColor(Color.FromArgb(80, 80, 80)) + ResourceStrings.Get(-838936749) + 12.ToString() + ResourceStrings.Get(-838936831));
		this.renderer.SetStyle(ResourceStrings.Get(-838936589), ResourceStrings.Get(-838936598) + System.Windows.Forms.Control.DefaultFont.Name + ResourceStrings.Get(-838937422) + this.renderer.ToHexColor(Color.FromArgb(60, 60, 60)) + ResourceStrings.Get(-838936749) + 12.ToString() + ResourceStrings.Get(-838936831));
		this.renderer.SetStyle(ResourceStrings.Get(-838936609), ResourceStrings.Get(-838936618) + System.Windows.Forms.Control.DefaultFont.Name + ResourceStrings.Get(-838936645) + this.renderer.ToHexColor(Color.FromArgb(33, 99, 131)) + ResourceStrings.Get(-838936749) + 3.ToString() + ResourceStrings.Get(-838936667));
		this.renderer.SetStyle(ResourceStrings.Get(-838936681), ResourceStrings.Get(-838936691) + this.textFont.Size.ToString() + ResourceStrings.Get(-838936730) + this.textFont.Name + ResourceStrings.Get(-838977536) + this.renderer.ToHexColor(Color.FromArgb(33, 99, 131)) + ResourceStrings.Get(-838977295) + this.renderer.ToHexColor(Color.FromArgb(223, 239, 247)) + ResourceStrings.Get(-838936967) + 8.ToString() + ResourceStrings.Get(-838936996));
		this.renderer.SetStyle(ResourceStrings.Get(-838937051), ResourceStrings.Get(-838936691) + this.textFont.Size.ToString() + ResourceStrings.Get(-838936730) + this.textFont.Name + ResourceStrings.Get(-838977536) + this.renderer.ToHexColor(Color.FromArgb(143, 116, 7)) + ResourceStrings.Get(-838977295) + this.renderer.ToHexColor(Color.FromArgb(253, 245, 215)) + ResourceStrings.Get(-838936967) + 8.ToString() + ResourceStrings.Get(-838937065));
		this.renderer.SetStyle(ResourceStrings.Get(-838936867), ResourceStrings.Get(-838936691) + this.textFont.Size.ToString() + ResourceStrings.Get(-838936730) + this.textFont.Name + ResourceStrings.Get(-838977536) + this.renderer.ToHexColor(Color.FromArgb(124, 34, 27)) + ResourceStrings.Get(-838977295) + this.renderer.ToHexColor(Color.FromArgb(248, 224, 222)) + ResourceStrings.Get(-838936967) + 8.ToString() + ResourceStrings.Get(-838936887));
		this.renderer.DefineStyle(ResourceStrings.Get(-838936942), this.textFont, this.textColor, Color.White, 0, 0, 0, 0, 0, 8, 12, 0, 1, 15, Color.FromArgb(220, 220, 220), string.Empty);
		this.renderer.DefineStyle(ResourceStrings.Get(-838936952), this.textFont, this.textColor, Color.Transparent, 0, 0, 0, 0, 0, 5, 12, 0, 0, 0, Color.Black, string.Empty);
	}

	/// <summary>
	/// Places the window 3 pixels right of the owner, top-aligned with it. Only the left edge is
	/// tested against the primary screen width. For example, with an owner at X=1200 and 800 wide,
	/// x=2003 on a 1920-wide screen, so the window moves to 1920 - Width - 15 and 30 pixels lower.
	/// Owner must be set.
	/// </summary>
	private void ContentForm_Shown(object sender, EventArgs e)
	{
		int x = checked(this.Owner.Location.X + this.Owner.Size.Width + 3);
		int y = this.Owner.Location.Y;
		int right = x;
		Rectangle screen = Screen.PrimaryScreen.Bounds;
		if (right > screen.Width)
		{
			screen = Screen.PrimaryScreen.Bounds;
			x = checked(screen.Width - this.Width - 15);
			y = checked(y + 30);
		}
		this.Location = new Point(x, y);
	}

	private void ContentForm_MouseEnter(object sender, EventArgs e)
	{
		// Does nothing until Navigate has stored a non-empty target array.
		if (this.lastTarget == null)
		{
			return;
		}
		if (this.lastTarget.Length == 0)
		{
			return;
		}
		this.Navigate(this.lastTarget);
	}

	private void ContentForm_KeyUp(object sender, KeyEventArgs e)
	{
		// The handler acts only when KeyPreview is turned on, since InitializeComponent leaves it
		// off. Setting DialogResult closes the form when it was shown with ShowDialog.
		if (!this.Enabled || !this.KeyPreview)
		{
			return;
		}
		if (e.KeyCode == Keys.Escape)
		{
			base.DialogResult = DialogResult.Cancel;
		}
	}

	public void LoadSection(string section)
	{
		// An unrecognised section leaves the page list empty and shows no page, but its name is
		// still recorded below. The previous section's position and history go with its pages.
		this.pages.Clear();
		this.history.Clear();
		this.currentPage = -1;
		// Each known section fills the list and opens its first key. Because currentPage is -1
		// here, that first GoToPage pushes no history. sectionName changes only after the first
		// page has been drawn.
		if (section == ResourceStrings.Get(-838963839))
		{
			this.pages.Add(ResourceStrings.Get(-838984967));
			this.pages.Add(ResourceStrings.Get(-838984982));
			this.pages.Add(ResourceStrings.Get(-838984997));
			this.pages.Add(ResourceStrings.Get(-838985004));
			this.pages.Add(ResourceStrings.Get(-838985019));
			this.pages.Add(ResourceStrings.Get(-838985034));
			this.pages.Add(ResourceStrings.Get(-838985049));
			this.pages.Add(ResourceStrings.Get(-838985072));
			this.pages.Add(ResourceStrings.Get(-838985087));
			this.GoToPage(ResourceStrings.Get(-838984967));
		}
		else
		{
			if (section == ResourceStrings.Get(-838963380))
			{
				this.pages.Add(ResourceStrings.Get(-838986327));
				this.pages.Add(ResourceStrings.Get(-838986481));
				this.pages.Add(ResourceStrings.Get(-838986358));
				this.pages.Add(ResourceStrings.Get(-838986640));
				this.pages.Add(ResourceStrings.Get(-838986344));
				this.pages.Add(ResourceStrings.Get(-838986253));
				this.pages.Add(ResourceStrings.Get(-838986259));
				this.pages.Add(ResourceStrings.Get(-838986281));
				this.pages.Add(ResourceStrings.Get(-838986309));
				this.GoToPage(ResourceStrings.Get(-838986327));
			}
			else
			{
				if (section == ResourceStrings.Get(-838967061))
				{
					this.pages.Add(ResourceStrings.Get(-838984807));
					this.pages.Add(ResourceStrings.Get(-838984755));
					this.pages.Add(ResourceStrings.Get(-838984719));
					this.pages.Add(ResourceStrings.Get(-838984779));
					this.pages.Add(ResourceStrings.Get(-838985109));
					this.pages.Add(ResourceStrings.Get(-838984820));
					this.pages.Add(ResourceStrings.Get(-838984741));
					this.GoToPage(ResourceStrings.Get(-838984807));
				}
			}
		}
		this.sectionName = section;
	}

	private void BackButton_Click(object sender, EventArgs e)
	{
		// Back does nothing on the first page or with an empty history. Because LoadSection clears
		// the history, a popped key always comes from the current list.
		if (this.currentPage == 0)
		{
			return;
		}
		if (this.history.Count<string>() == 0)
		{
			return;
		}
		string page = this.history.Last<string>();
		this.history.RemoveAt(checked(this.history.Count - 1));
		this.currentPage = this.pages.IndexOf(page);
		this.ShowPage((string)ResourceStrings2.GetResourceManager().GetObject(page));
		// ShowPage has just enabled Back, so this disables it again when the restored page is the
		// first. The Next button always returns to its non-final label and image.
		this.backButton.Enabled = (page != this.pages.First<string>());
		this.nextButton.Text = ResourceStrings.Get(-838937349);
		this.nextButton.Image = (Image)ResourceStrings2.BitmapResource15();
	}

	private void NextButton_Click(object sender, EventArgs e)
	{
		string page = string.Empty;
		// With an empty page list, -1 >= -1 holds, so Next closes the form; it also closes from
		// the last page, where the final label is shown.
		if (this.currentPage >= checked(this.pages.Count - 1))
		{
			base.DialogResult = DialogResult.Cancel;
			return;
		}
		// A pending next script replaces advancing. It is cleared after it runs, so any next
		// script set by a page the script showed is also cleared.
		if (this.nextScript.Length > 0)
		{
			this.RunScript(this.nextScript);
			this.nextScript = string.Empty;
			return;
		}
		// The current key is pushed and the index advanced before the markup is fetched. A missing
		// resource therefore leaves both changed without showing the new page.
		this.history.Add(this.pages[this.currentPage]);
		this.currentPage = checked(this.currentPage + 1);
		page = this.pages[this.currentPage];
		string markup = (string)ResourceStrings2.GetResourceManager().GetObject(page);
		if (markup == null)
		{
			System.Windows.Forms.MessageBox.Show(this, ResourceStrings.Get(-838936953) + page + ResourceStrings.Get(-838938254), ResourceStrings.Get(-838938279), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		this.ShowPage(markup);
		// Pages before the last keep the normal Next label. The last page gets the final label and
		// image, so the following click reaches the close check above.
		if (page != this.pages.Last<string>())
		{
			this.nextButton.Text = ResourceStrings.Get(-838937349);
			this.nextButton.Image = (Image)ResourceStrings2.BitmapResource15();
			return;
		}
		this.nextButton.Enabled = true;
		this.nextButton.Text = ResourceStrings.Get(-838938299);
		this.nextButton.Image = (Image)ResourceStrings2.BitmapResource17();
	}

	private int GetTitleBarHeight()
	{
		// Offset from the window's top edge to the client area's top in screen coordinates, i.e.
		// title bar plus border.
		return checked(this.RectangleToScreen(this.ClientRectangle).Top - base.Top);
	}

	private void ShowPage(string markup)
	{
		SolidBrush solidBrush = new SolidBrush(this.titleColor);
		SolidBrush solidBrush2 = new SolidBrush(this.textColor);
		Pen pen = new Pen(this.textColor);
		bool nextEnabled = true;

		string previousName = string.Empty;
		bool focusSet = false;
		this.renderer.Reset();
		// This removes and disposes of the buttons and links added for the previous page, including
		// those the renderer created through AddControl. They are disposed of once the current
		// message is done, as a click on one of them may have led here.
		while (this.addedControls.Count > 0)
		{
			Control control = this.addedControls.Last<Control>();
			base.Controls.Remove(control);
			this.addedControls.Remove(control);
			base.BeginInvoke(new Action(control.Dispose));
		}
		this.addedControls.Clear();
		// The renderer gets the current class list before any node is tested with ClassesMatch.
		this.renderer.AddClasses(this.classes);
		// Placeholder tokens are replaced with the unit code, baud rate and value unit before
		// parsing, so these values can appear anywhere in the page text.
		markup = markup.Replace(ResourceStrings.Get(-838938320), AppConfig.UnitCode);
		markup = markup.Replace(ResourceStrings.Get(-838938323), AppConfig.BaudRate.ToString());
		markup = markup.Replace(ResourceStrings.Get(-838938340), AppConfig.GetValueUnit(AppConfig.HardwareType));
		XmlDocument xmlDocument = new XmlDocument();
		// On a parse failure the previous page's controls are already gone, and nextScript still
		// holds the previous page's value, since it is reset only after a successful parse.
		try
		{
			xmlDocument.LoadXml(markup);
		}
		catch (Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(this, ResourceStrings.Get(-838938364) + Environment.NewLine + ex.Message, ResourceStrings.Get(-838938165), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		this.nextScript = string.Empty;
		string startScript = string.Empty;
		this.pageBitmap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
		Graphics graphics = Graphics.FromImage(this.pageBitmap);
		try
		{
			graphics.Clear(BackColor);
			this.renderer.CursorY = 0;
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// Only the first title element is drawn, in the title style, starting at the top since
			// CursorY was just set to zero.
			XmlNodeList nodes = xmlDocument.GetElementsByTagName(ResourceStrings.Get(-838938181));
			if (nodes.Count > 0)
			{
				this.renderer.RenderText(nodes[0], ResourceStrings.Get(-838937379));
			}
			// The body style's left padding is the starting x for every row of the page.
			MarkupRenderer.RenderStyle bodyStyle = this.renderer.GetStyle(ResourceStrings.Get(-838978223));
			nodes = xmlDocument.GetElementsByTagName(ResourceStrings.Get(-838938185));
			if (nodes.Count > 0)
			{
				XmlNode pageNode = nodes[0];
				this.renderer.CursorX = bodyStyle.PaddingLeft;
				// Next stays enabled when the attribute is absent. Otherwise it is enabled only
				// when the upper-cased value equals the fixed resource string.
				if (pageNode.Attributes[ResourceStrings.Get(-838938196)] != null)
				{
					nextEnabled = (pageNode.Attributes[ResourceStrings.Get(-838938196)].Value.ToUpper() == ResourceStrings.Get(-838938222));
				}
				// Both attributes set nextScript. When both are present the second wins; the first
				// has its value wrapped between two fixed strings.
				if (pageNode.Attributes[ResourceStrings.Get(-838938225)] != null)
				{
					this.nextScript = ResourceStrings.Get(-838938504) + pageNode.Attributes[ResourceStrings.Get(-838938225)].Value + ResourceStrings.Get(-838978636);
				}
				if (pageNode.Attributes[ResourceStrings.Get(-838938520)] != null)
				{
					this.nextScript = pageNode.Attributes[ResourceStrings.Get(-838938520)].Value;
				}
				if (pageNode.Attributes[ResourceStrings.Get(-838938529)] != null)
				{
					startScript = pageNode.Attributes[ResourceStrings.Get(-838938529)].Value;
				}
				// CursorX, CursorY and ImageRowHeight hold the layout's row state. A new row
				// starts at each of the three break names and whenever the element name changes;
				// it drops Y by the tallest item of the finished row, plus 8 for one break name.
				// Elements with the same name therefore sit side by side. Two buttons in a row,
				// for example, occupy x = pad+8 and pad+166, and the next row starts 51 pixels
				// lower.
				foreach (XmlNode current in pageNode)
				{
					// The click handlers capture this node and read its attributes when clicked,
					// not when built.
					XmlNode node = current;
					if (node.Name == ResourceStrings.Get(-838938550) || node.Name == ResourceStrings.Get(-838938559) || node.Name == ResourceStrings.Get(-838938567))
					{
						this.renderer.CursorX = bodyStyle.PaddingLeft;
						this.renderer.CursorY = checked(this.renderer.CursorY + this.renderer.ImageRowHeight);
						if (node.Name == ResourceStrings.Get(-838938550))
						{
							this.renderer.CursorY = checked(this.renderer.CursorY + 8);
						}
						this.renderer.ImageRowHeight = 0;
					}
					else
					{
						if (node.Name != previousName)
						{
							this.renderer.CursorX = bodyStyle.PaddingLeft;
							this.renderer.CursorY = checked(this.renderer.CursorY + this.renderer.ImageRowHeight);
							this.renderer.ImageRowHeight = 0;
						}
					}
					previousName = node.Name;
					// This element name is skipped after the row handling and draws nothing.
					if (!(node.Name == ResourceStrings.Get(-838938569)))
					{
						if (node.Name == ResourceStrings.Get(-838938590))
						{
							// Buttons are fixed at 150×43. Only those whose classes match are
							// created, and the first one gets focus.
							if (this.renderer.ClassesMatch(node))
							{
								Button button = new Button();
								button.Location = new Point(checked(this.renderer.CursorX + 8), this.renderer.CursorY);
								button.Size = new Size(150, 43);
								button.Visible = true;
								button.BackColor = SystemColors.Control;
								button.Text = ((node.Attributes[ResourceStrings.Get(-838938595)] != null) ? node.Attributes[ResourceStrings.Get(-838938595)].Value : ResourceStrings.Get(-838938614));
								// The navigation attribute takes precedence over the script
								// attribute. A button with neither does nothing when clicked.
								if (node.Attributes[ResourceStrings.Get(-838937374)] != null)
								{
									button.Click += (EventHandler)delegate(object sender, EventArgs args)
									{
										this.Navigate(new string[]
										{
											node.Attributes[ResourceStrings.Get(-838937374)].Value
										});
									};
								}
								else
								{
									if (node.Attributes[ResourceStrings.Get(-838977493)] != null)
									{
										button.Click += (EventHandler)delegate(object sender, EventArgs args)
										{
											// The script runs synchronously through the owner's
											// Invoke, so Owner must be set when the button is
											// clicked.
											base.Owner.Invoke(new Action(() => {
												var script = node.Attributes[ResourceStrings.Get(-838977493)].Value;
												RunScript(script);
											}));
										};
									}
								}
								this.addedControls.Add(button);
								base.Controls.Add(button);
								this.renderer.CursorX = checked(this.renderer.CursorX + (button.Width + 8));
								this.renderer.ImageRowHeight = Math.Max(this.renderer.ImageRowHeight, checked(button.Height + 8));
								if (!focusSet)
								{
									button.Focus();
									focusSet = true;
								}
							}
						}
						else
						{
							if (node.Name == ResourceStrings.Get(-838938619))
							{
								this.renderer.RenderImage(node, ResourceStrings.Get(-838936942));
							}
							else
							{
								// The break element that adds the extra 8 pixels draws nothing of
								// its own.
								if (!(node.Name == ResourceStrings.Get(-838938550)))
								{
									string plainText = WebUtility.HtmlDecode(node.InnerXml).Replace(ResourceStrings.Get(-838975943), string.Empty).Replace(ResourceStrings.Get(-838975926), string.Empty);
									if (node.Name == ResourceStrings.Get(-838938559))
									{
										this.renderer.RenderText(node, ResourceStrings.Get(-838936706));
									}
									else
									{
										if (node.Name == ResourceStrings.Get(-838938381))
										{
											this.renderer.RenderText(node, ResourceStrings.Get(-838936822));
										}
										else
										{
											if (node.Name == ResourceStrings.Get(-838938390))
											{
												this.renderer.RenderText(node, ResourceStrings.Get(-838936589));
											}
											else
											{
												if (node.Name == ResourceStrings.Get(-838938399))
												{
													this.renderer.RenderText(node, ResourceStrings.Get(-838936609));
												}
												else
												{
													if (node.Name == ResourceStrings.Get(-838938408))
													{
														// Only child elements with the item name are drawn
														// as bullets; other children are ignored.
														foreach (XmlNode item in node.ChildNodes)
														{
															if (item.Name == ResourceStrings.Get(-838938409))
															{
																this.renderer.RenderBullet(item, ResourceStrings.Get(-838936952));
															}
														}
														continue;
													}
													// The label is positioned from the cursor and the
													// link style's margins, and sized by AutoSize. The
													// cursor then advances by the margins plus the label
													// width, and the row height becomes at least the
													// label height plus the vertical margins.
													if (node.Name == ResourceStrings.Get(-838938418) && this.renderer.ClassesMatch(node))
													{
														MarkupRenderer.RenderStyle linkStyle = default(MarkupRenderer.RenderStyle);
														this.renderer.ApplyStyle(node, ref linkStyle, ResourceStrings.Get(-838978060));
														LinkLabel linkLabel = new LinkLabel();
														linkLabel.Location = checked(new Point(this.renderer.CursorX + linkStyle.MarginLeft + linkStyle.MarginLeft, this.renderer.CursorY + linkStyle.MarginTop));
														linkLabel.Padding = new Padding(linkStyle.PaddingLeft, linkStyle.PaddingTop, linkStyle.PaddingRight, linkStyle.PaddingBottom);
														linkLabel.BackColor = linkStyle.BackColor;
														linkLabel.AutoSize = true;
														linkLabel.Visible = true;
														linkLabel.Font = linkStyle.TextFont;
														linkLabel.LinkColor = linkStyle.ForeColor;
														linkLabel.Text = node.InnerText;
														if (node.Attributes[ResourceStrings.Get(-838977493)] != null)
														{
															linkLabel.Click += (EventHandler)delegate(object sender, EventArgs args)
															{
																RunScript(node.Attributes[ResourceStrings.Get(-838977493)].Value);
															};
														}
														this.addedControls.Add(linkLabel);
														base.Controls.Add(linkLabel);
														this.renderer.CursorX = checked(this.renderer.CursorX + (linkStyle.MarginLeft + linkLabel.Width + linkStyle.MarginRight));
														this.renderer.ImageRowHeight = Math.Max(this.renderer.ImageRowHeight, checked(linkLabel.Height + linkStyle.MarginTop + linkStyle.MarginBottom));
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// The drawn page becomes the form's background; Refresh repaints it under the new
			// controls.
			this.BackgroundImage = (Image)this.renderer.GetBitmap();
			base.Refresh();
		}
		finally
		{
			if (graphics != null)
			{
				graphics.Dispose();
			}
		}
		// The start script runs after drawing. If it shows another page through a nested ShowPage,
		// the lines below still apply to this call: they size the form from the renderer's latest
		// content, enable Back, and set Next from this page's nextEnabled.
		if (startScript.Length > 0)
		{
			this.RunScript(startScript);
		}
		// Height is at least 450. For example, a 20-pixel title bar plus 300 of content plus 15
		// plus a 43-pixel button plus 12 is 390, so the form stays at 450.
		base.Height = Math.Max(450, checked(this.GetTitleBarHeight() + this.renderer.GetRequiredHeight() + 15 + this.backButton.Height + 12));
		if (this.lastHeight != 0)
		{
			// Moves Top by half the height change to keep the centre in place: going from 450 to
			// 550 moves the window up 50.
			base.Top = checked(base.Top + (this.lastHeight - this.Height) / 2);
		}
		this.lastHeight = this.Height;
		// Back is enabled here; callers then disable it on the first page.
		this.backButton.Enabled = true;
		this.nextButton.Enabled = nextEnabled;
		if (!focusSet && nextEnabled)
		{
			this.nextButton.Focus();
		}
	}

	/// <summary>
	/// Called by the renderer through LinkCreated; tracking the control lets the next ShowPage
	/// remove it.
	/// </summary>
	public void AddControl(Control control)
	{
		this.addedControls.Add(control);
		base.Controls.Add(control);
	}

	/// <summary>
	/// Redraws the current page without touching history; currentPage must index the list, so this
	/// throws while it is -1.
	/// </summary>
	private void ReloadPage()
	{
		string page = this.pages[this.currentPage];
		string markup = (string)ResourceStrings2.GetResourceManager().GetObject(page);
		if (markup == null)
		{
			System.Windows.Forms.MessageBox.Show(this, ResourceStrings.Get(-838936953) + page + ResourceStrings.Get(-838938254), ResourceStrings.Get(-838938279), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		this.ShowPage(markup);
		// ShowPage has just enabled Back, so this leaves it enabled exactly when the page is not
		// the first.
		this.backButton.Enabled &= (page != this.pages.First<string>());
		if (page != this.pages.Last<string>())
		{
			this.nextButton.Enabled = true;
			this.nextButton.Text = ResourceStrings.Get(-838937349);
			this.nextButton.Image = (Image)ResourceStrings2.BitmapResource15();
			return;
		}
		this.nextButton.Enabled = true;
		this.nextButton.Text = ResourceStrings.Get(-838938299);
		this.nextButton.Image = (Image)ResourceStrings2.BitmapResource17();
	}

	/// <summary>
	/// Broadcasts for other sections are ignored, and GoToPage ignores page keys that are not in
	/// the current list.
	/// </summary>
	public void HandleBroadcast(string section, string page)
	{
		if (section == this.sectionName)
		{
			this.GoToPage(page);
		}
	}

	/// <summary>
	/// The key is trimmed, and an unknown key changes nothing. For a known key the current page is
	/// pushed onto the history first, even when it is the target page itself. A missing resource
	/// leaves the new index set without drawing the page.
	/// </summary>
	private void GoToPage(string page)
	{
		page = page.Trim();
		if (!this.pages.Contains(page))
		{
			return;
		}
		if (this.currentPage != -1)
		{
			this.history.Add(this.pages[this.currentPage]);
		}
		this.currentPage = this.pages.IndexOf(page);
		string markup = (string)ResourceStrings2.GetResourceManager().GetObject(page);
		if (markup == null)
		{
			System.Windows.Forms.MessageBox.Show(this, ResourceStrings.Get(-838936953) + page + ResourceStrings.Get(-838938254), ResourceStrings.Get(-838938279), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		this.ShowPage(markup);
		this.backButton.Enabled &= (page != this.pages.First<string>());
		if (page != this.pages.Last<string>())
		{
			this.nextButton.Enabled = true;
			this.nextButton.Text = ResourceStrings.Get(-838937349);
			this.nextButton.Image = (Image)ResourceStrings2.BitmapResource15();
			return;
		}
		this.nextButton.Enabled = true;
		this.nextButton.Text = ResourceStrings.Get(-838938299);
		this.nextButton.Image = (Image)ResourceStrings2.BitmapResource17();
	}

	/// <summary>
	/// Expects "class,pageIfPresent,pageOtherwise". For example, "advanced, p3, p5" goes to p3 when
	/// the class list holds "advanced" and to p5 otherwise. Any other number of commas shows an
	/// error.
	/// </summary>
	private void GoToConditional(string argument)
	{
		string[] parts = argument.Split(new char[]
		{
			','
		});
		if (parts.Length != 3)
		{
			System.Windows.Forms.MessageBox.Show(this, ResourceStrings.Get(-838938426) + argument + ResourceStrings.Get(-838978636), ResourceStrings.Get(-838938478), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		if (this.classes.Contains(parts[0].Trim().ToLower()))
		{
			this.GoToPage(parts[1].Trim());
			return;
		}
		this.GoToPage(parts[2].Trim());
	}

	/// <summary>
	/// Commands are split on ';'. In each one, the text between the first '(' and the first ')' is
	/// the argument: "cmd(a,b);other" yields "cmd" with "a,b" and "other" with an empty argument.
	/// Names are compared untrimmed, so " other" after "; " matches nothing. Unknown or empty
	/// commands are skipped, and a '(' without a later ')' makes Substring throw.
	/// </summary>
	private void RunScript(string script)
	{
		string[] commands = script.Split(new char[]
		{
			';'
		});
		for (int index = 0; index != commands.Length; index = checked(index + 1))
		{
			string argument = string.Empty;
			string command = commands[index];
			int open = command.IndexOf('(');
			if (open != -1)
			{
				int close = command.IndexOf(')');
				argument = command.Substring(open + 1, close - open - 1);
				command = command.Substring(0, open);
			}
			// The jump and conditional commands are skipped when their argument is empty.
			if (command == ResourceStrings.Get(-838937733) && argument.Length > 0)
			{
				this.GoToPage(argument);
			}
			else
			{
				if (command == ResourceStrings.Get(-838937740) && argument.Length > 0)
				{
					this.GoToConditional(argument);
				}
				else
				{
					if (command == ResourceStrings.Get(-838937763))
					{
						this.ReloadPage();
					}
					else
					{
						if (command == ResourceStrings.Get(-838937780))
						{
							this.IgnoreCommand(argument);
						}
						else
						{
							if (command == ResourceStrings.Get(-838937807))
							{
								this.SetClass(argument);
							}
							else
							{
								if (command == ResourceStrings.Get(-838937823))
								{
									this.AddClass(argument);
								}
								else
								{
									// The argument is split on commas and each target trimmed
									// before being sent to the owner.
									if (command == ResourceStrings.Get(-838937839))
									{
										string[] targets = argument.Split(new char[]
										{
											','
										});
										for (int i = 0; i != targets.Length; i = checked(i + 1))
										{
											targets[i] = targets[i].Trim();
										}
										this.Navigate(targets);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The matching script command is accepted and has no effect.
	/// </summary>
	private void IgnoreCommand(string argument)
	{
	}

	/// <summary>
	/// Names are stored lower-cased, at most once each.
	/// </summary>
	private void AddClass(string name)
	{
		if (!this.classes.Contains(name.ToLower()))
		{
			this.classes.Add(name.ToLower());
		}
	}

	/// <summary>
	/// Removes the lower-cased name; an absent name changes nothing.
	/// </summary>
	private void RemoveClass(string name)
	{
		if (this.classes.Contains(name.ToLower()))
		{
			this.classes.Remove(name.ToLower());
		}
	}

	/// <summary>
	/// Replaces the whole list with one lower-cased name; an empty argument stores an empty string.
	/// </summary>
	private void SetClass(string name)
	{
		this.classes.Clear();
		this.classes.Add(name.ToLower());
	}

	private void ClearClasses()
	{
		this.classes.Clear();
	}

	/// <summary>
	/// Owner must be a MainForm, or the cast throws. The targets are kept for the MouseEnter
	/// replay.
	/// </summary>
	private void Navigate(string[] targets)
	{
		((MainForm)base.Owner).NavigateTo(targets);
		this.lastTarget = targets;
	}

	/// <summary>
	/// Closing sends one fixed target to the owner, which also becomes lastTarget.
	/// </summary>
	private void ContentForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		this.Navigate(new string[]
		{
			ResourceStrings.Get(-838944049)
		});
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Next is anchored bottom-right and Back bottom-left, so both follow the height changes
	/// ShowPage makes. StartPosition is Manual because Shown sets the location, and the form stays
	/// on top of other windows.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ContentForm));
		this.nextButton = new Button();
		this.backButton = new Button();
		base.SuspendLayout();
		this.nextButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		this.nextButton.Image = (Image)componentResourceManager.GetObject(ResourceStrings.Get(-838937563));
		this.nextButton.Location = new Point(384, 323);
		this.nextButton.Name = ResourceStrings.Get(-838937591);
		this.nextButton.Size = new Size(108, 43);
		this.nextButton.TabIndex = 7;
		this.nextButton.Text = ResourceStrings.Get(-838937349);
		this.nextButton.TextAlign = ContentAlignment.MiddleRight;
		this.nextButton.TextImageRelation = TextImageRelation.TextBeforeImage;
		this.nextButton.UseVisualStyleBackColor = true;
		this.nextButton.Click += new EventHandler(this.NextButton_Click);
		this.backButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
		this.backButton.Image = (Image)componentResourceManager.GetObject(ResourceStrings.Get(-838937855));
		this.backButton.Location = new Point(12, 323);
		this.backButton.Name = ResourceStrings.Get(-838937623);
		this.backButton.Size = new Size(108, 43);
		this.backButton.TabIndex = 6;
		this.backButton.Text = ResourceStrings.Get(-838937633);
		this.backButton.TextAlign = ContentAlignment.MiddleRight;
		this.backButton.TextImageRelation = TextImageRelation.ImageBeforeText;
		this.backButton.UseVisualStyleBackColor = true;
		this.backButton.Click += new EventHandler(this.BackButton_Click);
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.BackColor = Color.White;
		base.ClientSize = new Size(504, 378);
		base.Controls.Add(this.nextButton);
		base.Controls.Add(this.backButton);
		base.DoubleBuffered = true;
		base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
		base.Icon = (Icon)componentResourceManager.GetObject(ResourceStrings.Get(-838953802));
		base.Name = ResourceStrings.Get(-838937651);
		base.ShowIcon = false;
		base.StartPosition = FormStartPosition.Manual;
		this.Text = ResourceStrings.Get(-838937677);
		base.TopMost = true;
		base.FormClosing += new FormClosingEventHandler(this.ContentForm_FormClosing);
		base.Load += new EventHandler(this.ContentForm_Load);
		base.Shown += new EventHandler(this.ContentForm_Shown);
		base.KeyUp += new KeyEventHandler(this.ContentForm_KeyUp);
		base.MouseEnter += new EventHandler(this.ContentForm_MouseEnter);
		base.ResumeLayout(false);
	}
}
public static class ControlExtensions
{
    /// <summary>
    /// Runs the action on the thread that owns the target. When InvokeRequired is true, it marshals
    /// synchronously through Invoke with the target as the single argument; otherwise it calls the
    /// action directly.
    /// </summary>
    public static void InvokeOnUi<T>(this T control, Action<T> action) where T : ISynchronizeInvoke
    {
        if (control.InvokeRequired)
        {
            control.Invoke(action, new object[]
            {
                control
            });
            return;
        }
        action(control);
    }
}
