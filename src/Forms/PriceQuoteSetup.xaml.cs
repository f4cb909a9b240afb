using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using System.Windows.Controls;
using DataAccess.Entity;
using System.Drawing;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using DataAccess.Context;
using ixrano.Common;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Font = System.Drawing.Font;
using Image = iTextSharp.text.Image;

namespace ixrano.Forms
{
    public partial class PriceQuoteSetup
    {
        #region Attributes
        
         private string planName;
        private string imageTempPath;
        public string PlanName { get { return planName; } set { planName = value; } }
        public string ImageTempPath { get { return imageTempPath; } set { imageTempPath = value; } }
        private readonly bool clickEventsOn;
        public Formulas formulas;
        #endregion
        #region Constructors
          /// <summary>
          /// The flag stays false while InitializeComponent runs, so Reset_OnClick ignores any
          /// Click raised while the window is being built. It is readonly, so it stays true for the
          /// rest of the window's life.
          /// </summary>
          public PriceQuoteSetup()
        {
            clickEventsOn = false;
            InitializeComponent();
            Continue.Visibility=Visibility.Visible;
            clickEventsOn = true;
            // CreatePDF uses this to format the diameter with the current unit setting.
            formulas=new Formulas();
        } 
        #endregion
        #region Events
        /// <summary>
        /// On Page Loade
        /// </summary>
        private void PriceQuoteSetup_OnLoaded(object sender, RoutedEventArgs e)
        {
                   
        }
        /// <summary>
        /// Continue Button Click Event
        /// </summary>
        private void Continue_OnClick(object sender, RoutedEventArgs e)
        {
            // Shipping text that is not a number keeps the window open. Otherwise the PDF is
            // written before the window closes, and the window closes even when the save dialog is
            // cancelled.
            if (Shipping.Text.Trim() != "" && !double.TryParse(Shipping.Text, out _))
            {
                MessageBox.Show("Shipping must be a number.", "Price Quote");
                return;
            }
            OpenSaveFileDialog();
          
            Close();
        }
        /// <summary>
        /// Saving 
        /// </summary>
        private void OpenSaveFileDialog()
        {
            // The dialog starts in a folder under the user's Documents folder
            // (SpecialFolder.Personal).
            var sfd = new System.Windows.Forms.SaveFileDialog
            {
                Filter = @"Pdf Files | *.pdf",
                Title = @"Save a PDF File",
                

                InitialDirectory =
                    (Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                     "\\My Segment PRO\\Price Quotes")
            };
            // The dialog result is not checked. A cancelled dialog leaves FileName empty, so the
            // test below is what skips writing.
            sfd.ShowDialog();
            if (!string.IsNullOrEmpty(sfd.FileName))
                    CreatePDF(sfd.FileName);
            
        }
        /// <summary>
        /// Cancel Button Click Event
        /// </summary>
        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Create Pdf with it's Page
        /// </summary>
        public void CreatePDF(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
               var doc = new iTextSharp.text.Document(PageSize.Letter);
                try
                {
                    string firstName = FirstName.Text.ToString();
                    string lastName = LastName.Text.ToString();
                    string address = Address.Text.ToString();
                    string cityStZip = CityStZip.Text.ToString();
                    string buildDays = BuildDays.Text.ToString();
                    string warningText = Terms.Text.ToString();
                    string buildText = Shipping.Text.ToString();
                    // ImageTempPath is appended to GetLocationPath.LocationPath with no separator
                    // added, so it must begin with one.
                    using System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(GetLocationPath.LocationPath+imageTempPath);
                    // FileMode.Create replaces any existing file of the same name.
                    PdfWriter.GetInstance(doc, new FileStream(filename, FileMode.Create));
                    doc.Open();

                    int count = 0;

                    Paragraph paragraph = new Paragraph("Quotation for: " + firstName + " " + lastName);
                    doc.Add(paragraph);
                    doc.Add(new Paragraph(address));
                    doc.Add(new Paragraph(cityStZip));

                    Paragraph para = new Paragraph("Project: " + PlanName);
                    doc.Add(para);

                    Image img = Image.GetInstance(GetLocationPath.LocationPath + imageTempPath);
                    img.Alignment = Element.ALIGN_CENTER;
                    // Keeps the aspect ratio, with the height capped at 370 points (about 5.1
                    // inches at 72 points per inch). For example, an 800x600 image scales by
                    // 370/600 to about 493x370, and a smaller image is not enlarged past its own
                    // width.
                    img.ScaleToFit(img.Width,370f);
                    doc.Add(img);

                    Paragraph para1 = new Paragraph("Dear: " + firstName);
                    para1.SpacingAfter = 12f;
                    doc.Add(para1);
                    Paragraph para2 = new Paragraph("I am pleased to provide you with this quotation for a custom, hand-crafted " +
                         "segmented vessel as shown above. The vessel will be finished with three coats of " +
                         "a finish appropriate for the intended use of the vessel.  " +
                         "The selection of species shown in the graphic will be a guide for " +
                         "color but the actual wood species used may vary based on availability " +
                         "and quality of available supply.");
                    para2.Leading = 12f;
                    doc.Add(para2);

                    Paragraph para3 = new Paragraph("PRICE QUOTATION: ");
                    doc.Add(para3);

                    // Invariant culture always prints a period as the decimal separator, whatever
                    // the Windows locale.
                    Paragraph para4 = new Paragraph("Materials and Vessel Construction: $ " +
                                                  Convert.ToString(g.BowlTotal, CultureInfo.InvariantCulture));
                    para4.Leading = 12f;
                    doc.Add(para4);
                    // The shipping line shows the text exactly as typed, while the total below
                    // parses it.
                    Paragraph para5 = new Paragraph("Shipping and Handling : $ " + Shipping.Text+"");
                    para5.Leading = 12f;
                    doc.Add(para5);
                    // An empty Shipping counts as 0; Continue lets through only other text that
                    // parses as a number in the current culture. For example, BowlTotal 180 with
                    // "25.50" prints "205.5", because invariant formatting drops the trailing zero.
                    Paragraph para6 = new Paragraph("Total : $ " +
                                                  Convert.ToString(g.BowlTotal + (Shipping.Text.Trim() == "" ? 0 : Convert.ToDouble(Shipping.Text)),
                                                      CultureInfo.InvariantCulture));
                    para6.Leading = 12f;
                    doc.Add(para6);
                    doc.Add(new Paragraph("Build Days: " + buildDays));
                    doc.Add(new Paragraph("Terms: " + warningText));
                    Paragraph para7 = new Paragraph("Here are the details of your vessel:  ");
                    doc.Add(para7);
                    Paragraph para8 = new Paragraph("Actual Height: " + g.ActualHeight);
                    para8.Leading = 12f;
                    doc.Add(para8);
                    Paragraph para9 = new Paragraph("Maximum Diameter: " + formulas.GetINorMm(g.MaxRadius*2.0, g.IsMetric, 1));
                    para9.Leading = 12f;
                    doc.Add(para9);
                    Paragraph para10 = new Paragraph("Total Segments: " + g.TotalSegments);
                    para10.Leading = 12f;
                    doc.Add(para10);
                    Paragraph para11 = new Paragraph("Yours truly, ");
                    para11.SpacingBefore = 16f;
                    doc.Add(para11);

                    // This is the same file the UserDefaults window writes. If it is missing, the
                    // letter ends at "Yours truly" with no signature block.
                    var fileName = GetLocationPath.LocationPath+ "\\Images\\JsonUserDefaults\\UserDefaults.json";
                    if (File.Exists(fileName))
                    {
                        using (var read = new StreamReader(fileName))
                        {
                            var userDefaults = JsonConvert.DeserializeObject<DataAccess.Entity.UserDefaults>(read.ReadToEnd());
                            // The signature lines follow the order Name, Company, Address,
                            // CityStZip, Phone, Email, Other, and each is called with ToString.
                            Paragraph para12 = new Paragraph(userDefaults.Name.ToString());
                            para12.Leading = 12f;
                            doc.Add(para12);
                            Paragraph para13 = new Paragraph(userDefaults.Company.ToString());
                            para13.Leading = 12f;
                            doc.Add(para13);
                            Paragraph para14 = new Paragraph(userDefaults.Address.ToString());
                            para14.Leading = 12f;
                            doc.Add(para14);
                            Paragraph para15 = new Paragraph(userDefaults.CityStZip.ToString());
                            para15.Leading = 12f;
                            doc.Add(para15);
                            Paragraph para16 = new Paragraph(userDefaults.Phone.ToString());
                            para16.Leading = 12f;
                            doc.Add(para16);
                            Paragraph para17 = new Paragraph(userDefaults.Email.ToString());
                            para17.Leading = 12f;
                            doc.Add(para17);
                            Paragraph para18 = new Paragraph(userDefaults.Other.ToString());
                            para18.Leading = 12f;
                            doc.Add(para18);

                        }
                    }
                    doc.NewPage();
                    count++;
                }
                catch (DocumentException de)
                {
                    MessageBox.Show(de.Message, "Price Quote");
                }
                catch (IOException ioe)
                {
                    MessageBox.Show(ioe.Message, "Price Quote");
                }
                catch (UnauthorizedAccessException uae)
                {
                    MessageBox.Show(uae.Message, "Price Quote");
                }
                // Runs on every path, also after an exception that is not caught here, so the
                // output file is not left open.
                finally
                {
                    doc.Close();
                }
            }
        }
        /// <summary>
        /// Reset ALL Form Data
        /// </summary>
         private void Reset_OnClick(object sender, RoutedEventArgs e)
        {
            // Ignores clicks raised during construction (see the constructor).
            if (!clickEventsOn) return;
            FirstName.Text = "";
            LastName.Text = "";
            Address.Text = "";
            CityStZip.Text = "";
            BuildDays.Text = "";
            Terms.Text = "";
            Shipping.Text = "";
        }
        #endregion
    }
}
