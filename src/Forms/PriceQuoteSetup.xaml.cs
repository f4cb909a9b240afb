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
                    string firstName = FirstName.Text;
                    string lastName = LastName.Text;
                    string address = Address.Text;
                    string cityStZip = CityStZip.Text;
                    string buildDays = BuildDays.Text;
                    string terms = Terms.Text;
                    // ImageTempPath is appended to GetLocationPath.LocationPath with no separator
                    // added, so it must begin with one.
                    using System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(GetLocationPath.LocationPath+imageTempPath);
                    // FileMode.Create replaces any existing file of the same name.
                    PdfWriter.GetInstance(doc, new FileStream(filename, FileMode.Create));
                    doc.Open();

                    doc.Add(new Paragraph("Quotation for: " + firstName + " " + lastName));
                    doc.Add(new Paragraph(address));
                    doc.Add(new Paragraph(cityStZip));

                    doc.Add(new Paragraph("Project: " + PlanName));

                    Image img = Image.GetInstance(GetLocationPath.LocationPath + imageTempPath);
                    img.Alignment = Element.ALIGN_CENTER;
                    // Keeps the aspect ratio, with the height capped at 370 points (about 5.1
                    // inches at 72 points per inch). For example, an 800x600 image scales by
                    // 370/600 to about 493x370, and a smaller image is not enlarged past its own
                    // width.
                    img.ScaleToFit(img.Width,370f);
                    doc.Add(img);

                    Paragraph salutation = new Paragraph("Dear: " + firstName);
                    salutation.SpacingAfter = 12f;
                    doc.Add(salutation);
                    Paragraph letterBody = new Paragraph("I am pleased to provide you with this quotation for a custom, hand-crafted " +
                         "segmented vessel as shown above. The vessel will be finished with three coats of " +
                         "a finish appropriate for the intended use of the vessel.  " +
                         "The selection of species shown in the graphic will be a guide for " +
                         "color but the actual wood species used may vary based on availability " +
                         "and quality of available supply.");
                    letterBody.Leading = 12f;
                    doc.Add(letterBody);

                    doc.Add(new Paragraph("PRICE QUOTATION: "));

                    // Invariant culture always prints a period as the decimal separator, whatever
                    // the Windows locale.
                    Paragraph materialsLine = new Paragraph("Materials and Vessel Construction: $ " +
                                                  Convert.ToString(g.BowlTotal, CultureInfo.InvariantCulture));
                    materialsLine.Leading = 12f;
                    doc.Add(materialsLine);
                    // The shipping line shows the text exactly as typed, while the total below
                    // parses it.
                    Paragraph shippingLine = new Paragraph("Shipping and Handling : $ " + Shipping.Text);
                    shippingLine.Leading = 12f;
                    doc.Add(shippingLine);
                    // An empty Shipping counts as 0; Continue lets through only other text that
                    // parses as a number in the current culture. For example, BowlTotal 180 with
                    // "25.50" prints "205.5", because invariant formatting drops the trailing zero.
                    Paragraph totalLine = new Paragraph("Total : $ " +
                                                  Convert.ToString(g.BowlTotal + (Shipping.Text.Trim() == "" ? 0 : Convert.ToDouble(Shipping.Text)),
                                                      CultureInfo.InvariantCulture));
                    totalLine.Leading = 12f;
                    doc.Add(totalLine);
                    doc.Add(new Paragraph("Build Days: " + buildDays));
                    doc.Add(new Paragraph("Terms: " + terms));
                    doc.Add(new Paragraph("Here are the details of your vessel:  "));
                    Paragraph heightLine = new Paragraph("Actual Height: " + g.ActualHeight);
                    heightLine.Leading = 12f;
                    doc.Add(heightLine);
                    Paragraph diameterLine = new Paragraph("Maximum Diameter: " + formulas.GetINorMm(g.MaxRadius*2.0, g.IsMetric, 1));
                    diameterLine.Leading = 12f;
                    doc.Add(diameterLine);
                    Paragraph segmentsLine = new Paragraph("Total Segments: " + g.TotalSegments);
                    segmentsLine.Leading = 12f;
                    doc.Add(segmentsLine);
                    Paragraph closing = new Paragraph("Yours truly, ");
                    closing.SpacingBefore = 16f;
                    doc.Add(closing);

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
                            Paragraph signatureName = new Paragraph(userDefaults.Name.ToString());
                            signatureName.Leading = 12f;
                            doc.Add(signatureName);
                            Paragraph signatureCompany = new Paragraph(userDefaults.Company.ToString());
                            signatureCompany.Leading = 12f;
                            doc.Add(signatureCompany);
                            Paragraph signatureAddress = new Paragraph(userDefaults.Address.ToString());
                            signatureAddress.Leading = 12f;
                            doc.Add(signatureAddress);
                            Paragraph signatureCityStZip = new Paragraph(userDefaults.CityStZip.ToString());
                            signatureCityStZip.Leading = 12f;
                            doc.Add(signatureCityStZip);
                            Paragraph signaturePhone = new Paragraph(userDefaults.Phone.ToString());
                            signaturePhone.Leading = 12f;
                            doc.Add(signaturePhone);
                            Paragraph signatureEmail = new Paragraph(userDefaults.Email.ToString());
                            signatureEmail.Leading = 12f;
                            doc.Add(signatureEmail);
                            Paragraph signatureOther = new Paragraph(userDefaults.Other.ToString());
                            signatureOther.Leading = 12f;
                            doc.Add(signatureOther);

                        }
                    }
                    doc.NewPage();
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
