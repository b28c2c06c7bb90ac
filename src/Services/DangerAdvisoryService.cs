/*
 * Maps a feature key to a fixed, two-language warning record that describes what a system tweak
 * changes, what it risks and when it is advised. All records sit in one private static dictionary
 * built once by the field initializer. The single public method, GetAdvisory, is the only path to
 * them. It ignores case and turns blank or unknown keys into null instead of throwing. The class
 * never writes to the dictionary after building it, so concurrent lookups from several threads
 * need no locking, since Dictionary supports many readers when nothing modifies it.
 */
using System;
using System.Collections.Generic;

namespace VelreNia.Services
{
    /// <summary>
    /// Being static, the class has no instance to create or pass around. Its lookup table is shared
    /// by the whole process and is initialized no later than the first use of the class.
    /// </summary>
    public static class DangerAdvisoryService
    {
        /// <summary>
        /// The ordinal, case-insensitive comparer lets "bcdhypervisor" and "BCDHYPERVISOR" both
        /// find the BcdHypervisor entry, with no culture-dependent casing rules. Entries use index
        /// initializers, which call the indexer setter, so a repeated key would silently replace
        /// the earlier entry rather than fail at startup. Every key here equals its record's
        /// FeatureKey. Each record pairs an ID-suffixed text with an EN-suffixed English one, and
        /// the risk texts hold bullet lines separated by newline characters. A new feature needs an
        /// entry here under the exact key its callers pass.
        /// </summary>
        private static readonly Dictionary<string, DangerAdvisoryInfo> _advisories = new(StringComparer.OrdinalIgnoreCase)
        {
            // CPU
            ["CpuPowerThrottling"] = new DangerAdvisoryInfo
            {
                FeatureKey = "CpuPowerThrottling",
                FeatureTitleID = "Disable CPU Power Throttling",
                FeatureTitleEN = "Disable CPU Power Throttling",
                CategoryID = "Daya Baterai & Suhu Laptop",
                CategoryEN = "Laptop Battery & Heat",
                DescriptionID = "Mencegah Windows dan prosesor melakukan downclocking hemat daya pada thread kerja yang sedang berjalan.",
                DescriptionEN = "Prevents Windows and the CPU from downclocking active execution threads into low-power states.",
                RisksID = "• Baterai laptop akan lebih cepat habis saat menjalankan aplikasi.\n• Suhu prosesor saat diam (idle) dapat sedikit lebih hangat karena core dipertahankan pada frekuensi kerja aktif.",
                RisksEN = "• Laptop battery will discharge faster during application runtime.\n• Idle CPU temperatures may be slightly warmer as cores remain at active frequencies.",
                RecommendationID = "Sangat direkomendasikan untuk Desktop PC atau Laptop yang terhubung ke adaptor charger. Hindari jika sering memakai laptop dengan daya baterai.",
                RecommendationEN = "Recommended for Desktop PCs or laptops connected to wall power. Avoid if frequently using your laptop on battery."
            },
            ["CpuTimerCoalescing"] = new DangerAdvisoryInfo
            {
                FeatureKey = "CpuTimerCoalescing",
                FeatureTitleID = "Disable Timer Coalescing",
                FeatureTitleEN = "Disable Timer Coalescing",
                CategoryID = "Timer Kernel & Hemat Daya",
                CategoryEN = "Kernel Timers & Power Saving",
                DescriptionID = "Mematikan penggabungan interrupt timer kernel Windows untuk menjaga frekuensi polling prosesor konstan tanpa jeda.",
                DescriptionEN = "Disables Windows kernel timer coalescing to maintain constant, unbatched processor interrupt polling.",
                RisksID = "• Sedikit meningkatkan konsumsi daya CPU saat komputer diam (idle).\n• Mencegah prosesor masuk ke mode hemat daya mikrodetik.",
                RisksEN = "• Slightly increases CPU idle power consumption.\n• Prevents CPU from entering microsecond sleep states.",
                RecommendationID = "Bagus untuk gamer esports yang mengincar 1% Low FPS konsisten. Pengguna laptop berbasis baterai disarankan membiarkan default.",
                RecommendationEN = "Ideal for competitive gamers targeting consistent 1% Low FPS. Keep default on battery-powered laptops."
            },
            ["CpuPackageIdle"] = new DangerAdvisoryInfo
            {
                FeatureKey = "CpuPackageIdle",
                FeatureTitleID = "Disable Deep Package C-State Idle",
                FeatureTitleEN = "Disable Deep Package C-State Idle",
                CategoryID = "C-States & Termal Prosesor",
                CategoryEN = "Processor C-States & Thermals",
                DescriptionID = "Mencegah paket soket CPU masuk ke status low-power C-States (C6/C7 deep sleep).",
                DescriptionEN = "Prevents the CPU socket package from entering deep low-power C-States (C6/C7 sleep).",
                RisksID = "• Suhu idle CPU dapat meningkat 2°C hingga 5°C.\n• Baterai laptop akan lebih cepat terkuras saat sistem sedang tidak bermain game.",
                RisksEN = "• CPU idle temperatures may increase by 2°C to 5°C.\n• Laptop battery drains faster when the system is idle.",
                RecommendationID = "Hanya disarankan untuk PC Desktop dengan pendingin yang baik, atau Laptop gaming yang menggunakan charger dan cooling pad.",
                RecommendationEN = "Only recommended for Desktop PCs with good cooling, or gaming laptops plugged into power with a cooling pad."
            },

            // GPU NVIDIA
            ["GpuNvPstate"] = new DangerAdvisoryInfo
            {
                FeatureKey = "GpuNvPstate",
                FeatureTitleID = "NVIDIA Force Performance P-State (P0)",
                FeatureTitleEN = "NVIDIA Force Performance P-State (P0)",
                CategoryID = "Clock Memori GPU & Konsumsi Listrik",
                CategoryEN = "GPU Memory Clocks & Power",
                DescriptionID = "Memaksa memori GPU NVIDIA tetap berada di state performa penuh (P0) saat komputasi CUDA dan rendering game.",
                DescriptionEN = "Forces NVIDIA GPU memory to lock in full performance state (P0) during CUDA and gaming compute.",
                RisksID = "• Memory clock GPU tidak turun ke frekuensi hemat saat berada di desktop.\n• Menghasilkan sedikit lebih banyak panas pada kartu grafis saat idle.",
                RisksEN = "• GPU memory clocks will not downclock to energy-saving states on desktop.\n• Generates slightly more idle graphics card heat.",
                RecommendationID = "Aman untuk GPU diskrit desktop NVIDIA GeForce GTX/RTX. Tidak disarankan untuk laptop tipis dengan pendingin terbatas.",
                RecommendationEN = "Safe for desktop NVIDIA GeForce GTX/RTX GPUs. Not recommended on slim laptops with limited cooling."
            },
            ["GpuNvPowerSaving"] = new DangerAdvisoryInfo
            {
                FeatureKey = "GpuNvPowerSaving",
                FeatureTitleID = "NVIDIA Disable Adaptive Power Saving",
                FeatureTitleEN = "NVIDIA Disable Adaptive Power Saving",
                CategoryID = "Daya GPU & Power Gating",
                CategoryEN = "GPU Power & Gating",
                DescriptionID = "Menonaktifkan manajemen power down PLL adaptif driver NVIDIA.",
                DescriptionEN = "Disables NVIDIA driver adaptive PLL power down management.",
                RisksID = "• Meningkatkan konsumsi daya standby kartu grafis.\n• Dapat meningkatkan suhu idle laptop gaming.",
                RisksEN = "• Increases graphics standby power consumption.\n• May increase gaming laptop idle temperatures.",
                RecommendationID = "Aktifkan hanya saat bermain game kompetitif atau jika PC Desktop terhubung listrik terus-menerus.",
                RecommendationEN = "Enable primarily for competitive gaming on mains-powered desktop PCs."
            },

            // GPU AMD
            ["GpuAmdUlps"] = new DangerAdvisoryInfo
            {
                FeatureKey = "GpuAmdUlps",
                FeatureTitleID = "AMD Disable Ultra-Low Power State (ULPS)",
                FeatureTitleEN = "AMD Disable Ultra-Low Power State (ULPS)",
                CategoryID = "GPU Sleep & Baterai Laptop",
                CategoryEN = "GPU Sleep & Laptop Battery",
                DescriptionID = "Mematikan mode tidur deep-sleep ULPS pada GPU AMD Radeon.",
                DescriptionEN = "Disables ULPS deep-sleep mode on AMD Radeon GPUs.",
                RisksID = "• Mencegah GPU kedua atau iGPU AMD tidur saat tidak digunakan.\n• Baterai laptop AMD akan lebih cepat habis.",
                RisksEN = "• Prevents secondary or integrated AMD GPU from sleeping.\n• Drains AMD laptop battery faster.",
                RecommendationID = "Sangat ampuh menghilangkan micro-stuttering dan blackout layar di desktop PC AMD. Kurang ideal untuk laptop baterai.",
                RecommendationEN = "Excellent for eliminating stutter on desktop AMD PCs. Avoid on battery laptops."
            },
            ["GpuAmdThermal"] = new DangerAdvisoryInfo
            {
                FeatureKey = "GpuAmdThermal",
                FeatureTitleID = "AMD Thermal Throttling Mitigation",
                FeatureTitleEN = "AMD Thermal Throttling Mitigation",
                CategoryID = "Termal & Suhu Kartu Grafis",
                CategoryEN = "GPU Thermals & Throttling",
                DescriptionID = "Mengurangi agresivitas pelambatan frekuensi termal driver grafis AMD.",
                DescriptionEN = "Reduces aggressive thermal throttling downclocking on AMD drivers.",
                RisksID = "• Membutuhkan sirkulasi udara casing atau kipas pendingin laptop yang bekerja optimal.\n• Jika pendingin kotor/berdebu, suhu GPU dapat mencapai batas panas lebih cepat.",
                RisksEN = "• Requires optimal PC case airflow or clean laptop fans.\n• If cooling is dusty, GPU may reach thermal thresholds quicker.",
                RecommendationID = "Pastikan PC atau laptop memiliki pendingin yang bersih dan bekerja normal sebelum mengaktifkan fitur ini.",
                RecommendationEN = "Ensure your PC or laptop has proper, clean cooling before enabling."
            },

            // RAM & Alokasi
            ["RamPaging"] = new DangerAdvisoryInfo
            {
                FeatureKey = "RamPaging",
                FeatureTitleID = "Disable Paging Executive",
                FeatureTitleEN = "Disable Paging Executive",
                CategoryID = "Alokasi RAM & Stabilitas Kernel",
                CategoryEN = "RAM Allocation & Kernel Stability",
                DescriptionID = "Mengunci komponen kernel Windows dan driver agar selalu berada di RAM fisik dan tidak pernah dipindahkan ke pagefile.",
                DescriptionEN = "Locks Windows kernel and drivers into physical RAM, preventing them from paging to disk.",
                RisksID = "• Mengurangi jumlah RAM bebas yang tersedia untuk aplikasi umum.\n• Jika RAM sistem di bawah 8 GB dan membuka game berat, berisiko Out of Memory (OOM) atau crash.",
                RisksEN = "• Reduces available free RAM for standard applications.\n• If RAM is under 8 GB, heavy games may risk Out of Memory (OOM) crashes.",
                RecommendationID = "HANYA disarankan untuk sistem dengan kapasitas RAM minimal 16 GB ke atas!",
                RecommendationEN = "ONLY recommended for systems with 16 GB RAM or higher!"
            },
            ["RamLargeCache"] = new DangerAdvisoryInfo
            {
                FeatureKey = "RamLargeCache",
                FeatureTitleID = "Large System Cache",
                FeatureTitleEN = "Large System Cache",
                CategoryID = "Kapasitas RAM Fisik",
                CategoryEN = "Physical RAM Capacity",
                DescriptionID = "Mengalokasikan pool cache sistem operasi yang besar di dalam memori RAM.",
                DescriptionEN = "Allocates a large operating system file cache pool in physical RAM.",
                RisksID = "• Memakan kuota memori fisik sistem untuk file caching.\n• Pada PC dengan RAM 8 GB atau 4 GB, sisa RAM untuk game bisa terasa sempit.",
                RisksEN = "• Consumes physical memory for file caching.\n• On 8 GB or 4 GB systems, remaining RAM for games may feel tight.",
                RecommendationID = "Gunakan fitur ini hanya jika RAM PC Anda 16 GB atau lebih besar.",
                RecommendationEN = "Use this feature only if your system has 16 GB RAM or more."
            },
            ["RamCompression"] = new DangerAdvisoryInfo
            {
                FeatureKey = "RamCompression",
                FeatureTitleID = "Disable Windows Memory Compression",
                FeatureTitleEN = "Disable Windows Memory Compression",
                CategoryID = "Beban CPU vs Penggunaan RAM",
                CategoryEN = "CPU Overhead vs RAM Usage",
                DescriptionID = "Mematikan proses kompresi memori bawaan Windows (proses 'System').",
                DescriptionEN = "Disables native Windows memory compression (the 'System' memory process).",
                RisksID = "• Penggunaan RAM fisik akan terlihat lebih tinggi di Task Manager karena data tidak lagi diperkecil.\n• Membutuhkan ruang RAM fisik murni yang melimpah.",
                RisksEN = "• Physical RAM usage appears higher in Task Manager as data is uncompressed.\n• Requires abundant uncompressed physical RAM.",
                RecommendationID = "Bagus untuk menghilangkan beban siklus CPU dekompresi di PC ber-RAM 16 GB/32 GB. Jangan matikan jika RAM Anda hanya 8 GB.",
                RecommendationEN = "Great to eliminate CPU decompression cycles on 16 GB/32 GB PCs. Keep enabled on 8 GB RAM."
            },
            ["DiskWriteCache"] = new DangerAdvisoryInfo
            {
                FeatureKey = "DiskWriteCache",
                FeatureTitleID = "Disk Write-Cache Buffer",
                FeatureTitleEN = "Disk Write-Cache Buffer",
                CategoryID = "Integritas Data Disk & Pemadaman Listrik",
                CategoryEN = "Data Integrity & Power Loss",
                DescriptionID = "Mengaktifkan write-back cache buffer pada controller disk untuk throughput I/O maksimal.",
                DescriptionEN = "Enforces write-back cache buffers on storage controllers for maximum I/O throughput.",
                RisksID = "• Jika listrik tiba-tiba padam mendadak tanpa UPS, atau laptop mati total karena baterai habis saat transfer data, file yang belum selesai ditulis ke piringan disk bisa rusak (corrupt).",
                RisksEN = "• If sudden power loss occurs without a UPS, or laptop dies on empty battery during write, cached data can corrupt.",
                RecommendationID = "Sangat aman jika menggunakan Laptop dengan baterai sehat, atau Desktop PC yang memiliki UPS / aliran listrik stabil.",
                RecommendationEN = "Very safe on laptops with functional batteries, or desktop PCs backed by a UPS."
            },

            // Jaringan
            ["NetEthernetPower"] = new DangerAdvisoryInfo
            {
                FeatureKey = "NetEthernetPower",
                FeatureTitleID = "Ethernet Green Power Saving Bypass",
                FeatureTitleEN = "Ethernet Green Power Saving Bypass",
                CategoryID = "Daya Port LAN & Baterai Laptop",
                CategoryEN = "LAN Port Power & Laptop Battery",
                DescriptionID = "Mematikan fitur Energy Efficient Ethernet (EEE) dan Green Ethernet pada adapter kabel LAN.",
                DescriptionEN = "Disables Energy Efficient Ethernet (EEE) and Green Ethernet power states on LAN adapters.",
                RisksID = "• Port LAN akan terus aktif pada tegangan penuh tanpa pernah masuk mode sleep.\n• Menambah sedikit konsumsi baterai laptop saat kabel LAN dicolok.",
                RisksEN = "• LAN port remains at full power draw without sleep gating.\n• Slightly increases laptop battery usage when Ethernet cable is plugged in.",
                RecommendationID = "Sangat disarankan untuk koneksi LAN kabel stabil anti-ping spike di PC Desktop atau Laptop yang terhubung charger.",
                RecommendationEN = "Highly recommended for jitter-free wired LAN on Desktop PCs or plugged-in laptops."
            },
            ["NetEthernetIntr"] = new DangerAdvisoryInfo
            {
                FeatureKey = "NetEthernetIntr",
                FeatureTitleID = "Ethernet Interrupt Moderation Tuning",
                FeatureTitleEN = "Ethernet Interrupt Moderation Tuning",
                CategoryID = "Beban CPU Kartu Jaringan",
                CategoryEN = "NIC CPU Overhead",
                DescriptionID = "Mematikan moderasi interrupt kartu jaringan agar setiap paket data diproses secara instan.",
                DescriptionEN = "Disables network interrupt moderation so network packets are handled immediately.",
                RisksID = "• Sedikit meningkatkan penggunaan CPU oleh driver kartu jaringan (NDIS) saat download kecepatan tinggi (di atas 500 Mbps).",
                RisksEN = "• Slightly increases CPU usage by network drivers during multi-hundred-megabit downloads.",
                RecommendationID = "Sangat cocok untuk gamer esports yang mengincar latency input jaringan terendah.",
                RecommendationEN = "Perfect for competitive esports gamers desiring absolute minimum network latency."
            },

            // Input & USB
            ["InputUsbSleep"] = new DangerAdvisoryInfo
            {
                FeatureKey = "InputUsbSleep",
                FeatureTitleID = "Disable USB Power Suspend",
                FeatureTitleEN = "Disable USB Power Suspend",
                CategoryID = "Daya Port USB & Baterai Laptop",
                CategoryEN = "USB Port Power & Laptop Battery",
                DescriptionID = "Mencegah Windows mematikan aliran listrik ke port USB mouse dan keyboard.",
                DescriptionEN = "Prevents Windows from suspending power to USB mouse and keyboard ports.",
                RisksID = "• Port USB akan terus mengalirkan listrik penuh ke perangkat USB yang dicolok.\n• Pada laptop, baterai akan lebih cepat habis jika banyak peripheral gaming menyala (RGB mouse/keyboard).",
                RisksEN = "• USB ports continually supply full power to peripherals.\n• On laptops, drains battery faster if RGB peripherals are attached.",
                RecommendationID = "Wajib untuk menghilangkan micro-delay mouse saat diam lalu digerakkan. Bagi laptop, gunakan saat adaptor charger terpasang.",
                RecommendationEN = "Essential to remove mouse wake-up lag. On laptops, use with charger connected."
            },

            // BCD
            ["BcdDynamicTick"] = new DangerAdvisoryInfo
            {
                FeatureKey = "BcdDynamicTick",
                FeatureTitleID = "Disable Dynamic Tick Timer",
                FeatureTitleEN = "Disable Dynamic Tick Timer",
                CategoryID = "Daya Baterai & Pacing Clock CPU",
                CategoryEN = "Battery Life & CPU Clock Pacing",
                DescriptionID = "Mematikan fitur clock tick dinamis pada bootloader Windows untuk pacing frame yang konstan.",
                DescriptionEN = "Disables Windows bootloader dynamic ticking for constant hardware clock pacing.",
                RisksID = "• Meningkatkan konsumsi baterai laptop saat idle sekitar 5%–10%.\n• Menghambat CPU memasuki mode daya paling rendah.",
                RisksEN = "• Increases laptop idle battery drain by roughly 5%–10%.\n• Inhibits CPU from entering the lowest power state.",
                RecommendationID = "Sangat direkomendasikan untuk Desktop PC atau Laptop yang terhubung ke charger listrik.",
                RecommendationEN = "Highly recommended for Desktop PCs or laptops plugged into wall power."
            },
            ["BcdPlatformTick"] = new DangerAdvisoryInfo
            {
                FeatureKey = "BcdPlatformTick",
                FeatureTitleID = "Disable Synthetic Platform Clock (HPET)",
                FeatureTitleEN = "Disable Synthetic Platform Clock (HPET)",
                CategoryID = "Kompatibilitas Timer Hardware",
                CategoryEN = "Hardware Timer Compatibility",
                DescriptionID = "Memaksa sistem operasi menggunakan timer TSC prosesor secara langsung dan menonaktifkan clock sintetis OS.",
                DescriptionEN = "Forces the OS to use processor TSC timers directly and disables synthetic clocks.",
                RisksID = "• Membutuhkan motherboard dan firmware BIOS modern yang sinkron.\n• Pada motherboard sangat lawas (generasi jadul di atas 10 tahun), dapat memicu ketidaksinkronan jam Windows.",
                RisksEN = "• Requires synchronized modern motherboards and BIOS firmware.\n• On very old motherboards (10+ years), may cause clock desync.",
                RecommendationID = "Sangat aman dan sangat kencang untuk semua PC/Laptop gaming modern (Intel Core Gen 8+ atau AMD Ryzen).",
                RecommendationEN = "Extremely safe and fast on modern gaming systems (Intel 8th Gen+ or AMD Ryzen)."
            },
            ["BcdHypervisor"] = new DangerAdvisoryInfo
            {
                FeatureKey = "BcdHypervisor",
                FeatureTitleID = "Disable Hypervisor Layer",
                FeatureTitleEN = "Disable Hypervisor Layer",
                CategoryID = "Kompatibilitas Virtualisasi & Keamanan",
                CategoryEN = "Virtualization & Security Compatibility",
                DescriptionID = "Mematikan lapisan hypervisor Windows bootloader untuk memberikan akses bare-metal langsung ke prosesor.",
                DescriptionEN = "Disables Windows bootloader hypervisor layer to grant games direct bare-metal CPU access.",
                RisksID = "• WSL2 (Windows Subsystem for Linux), Docker, Hyper-V VM, dan Windows Sandbox TIDAK DAPAT BERJALAN.\n• Fitur isolasi inti (Memory Integrity / Core Isolation) otomatis tidak aktif.",
                RisksEN = "• WSL2, Docker, Hyper-V, and Windows Sandbox CANNOT RUN while active.\n• Memory Integrity / Core Isolation is temporarily disabled.",
                RecommendationID = "Sangat bagus untuk memaksimalkan FPS game murni. Jika Anda programmer yang butuh Docker/WSL2, jangan aktifkan fitur ini.",
                RecommendationEN = "Great for pure gaming throughput. If you develop using Docker/WSL2, keep this default."
            },
            ["BcdTscSync"] = new DangerAdvisoryInfo
            {
                FeatureKey = "BcdTscSync",
                FeatureTitleID = "Enforce Enhanced TSC Synchronization",
                FeatureTitleEN = "Enforce Enhanced TSC Synchronization",
                CategoryID = "Sinkronisasi Multicore CPU",
                CategoryEN = "CPU Multicore Synchronization",
                DescriptionID = "Menyelaraskan Time Stamp Counter di seluruh core prosesor agar sinkron sempurna.",
                DescriptionEN = "Synchronizes the Time Stamp Counter across all CPU cores.",
                RisksID = "• Pada prosesor server multi-socket lama, sinkronisasi paksa ini bisa membutuhkan penyesuaian stabilitas.",
                RisksEN = "• On older multi-socket server processors, forced sync may affect stability.",
                RecommendationID = "Sangat aman untuk PC Desktop dan Laptop konsumen modern dengan prosesor single-socket (Intel Core / AMD Ryzen).",
                RecommendationEN = "Completely safe for consumer single-socket PCs and laptops (Intel Core / AMD Ryzen)."
            },
            ["BcdBootStatus"] = new DangerAdvisoryInfo
            {
                FeatureKey = "BcdBootStatus",
                FeatureTitleID = "Ignore Shutdown Failures",
                FeatureTitleEN = "Ignore Shutdown Failures",
                CategoryID = "Pemulihan Sistem Otomatis",
                CategoryEN = "Automatic System Recovery",
                DescriptionID = "Mengarahkan Windows untuk langsung boot ke desktop tanpa berhenti di menu Automatic Repair saat terjadi crash atau mati mendadak.",
                DescriptionEN = "Instructs Windows to boot straight to desktop without stopping at Automatic Repair upon crashes.",
                RisksID = "• Jika file sistem Windows rusak parah, Windows tidak akan otomatis memunculkan menu repair biru.\n• Pengguna harus memicu menu recovery secara manual via USB installer atau tombol Shift + Restart.",
                RisksEN = "• If system files corrupt, Windows will not auto-prompt the blue repair screen.\n• User must manually trigger recovery via USB installer or Shift+Restart.",
                RecommendationID = "Menghemat waktu booting saat PC sering restart. Simpan Restore Point SYSARA sebagai cadangan.",
                RecommendationEN = "Saves reboot time after unexpected crashes. Keep a SYSARA Restore Point as backup."
            },

            // System & Windows
            ["PowerHibernate"] = new DangerAdvisoryInfo
            {
                FeatureKey = "PowerHibernate",
                FeatureTitleID = "Disable Windows Hibernation",
                FeatureTitleEN = "Disable Windows Hibernation",
                CategoryID = "Kapasitas SSD vs Baterai Laptop",
                CategoryEN = "SSD Space vs Laptop Battery Safety",
                DescriptionID = "Menghapus file hiberfil.sys untuk membebaskan ruang SSD sebesar puluhan Gigabyte dan mematikan Fast Startup.",
                DescriptionEN = "Deletes hiberfil.sys to reclaim gigabytes of SSD space and disables Fast Startup.",
                RisksID = "• Windows Fast Startup tidak aktif.\n• Pada laptop, jika baterai habis total hingga 0%, sistem tidak bisa menyimpan status kerja ke disk sebelum mati.",
                RisksEN = "• Windows Fast Startup is disabled.\n• On laptops, if battery dies to 0%, Windows cannot save your session to disk.",
                RecommendationID = "Sangat bagus untuk menghemat SSD PC Desktop. Untuk laptop, pastikan selalu colok charger sebelum baterai habis.",
                RecommendationEN = "Great for saving SSD space on Desktop PCs. On laptops, plug in before battery empties."
            },
            ["PowerSleep"] = new DangerAdvisoryInfo
            {
                FeatureKey = "PowerSleep",
                FeatureTitleID = "Disable Sleep Timers",
                FeatureTitleEN = "Disable Sleep Timers",
                CategoryID = "Manajemen Tidur & Suhu Laptop",
                CategoryEN = "Sleep Management & Idle Heat",
                DescriptionID = "Mencegah Windows masuk ke mode Sleep dan mati layar saat komputer ditinggalkan.",
                DescriptionEN = "Prevents Windows from entering Sleep mode or turning off displays when left idle.",
                RisksID = "• Layar dan sistem akan terus menyala nonstop jika tidak dimatikan manual.\n• Pada laptop, jika dimasukkan ke dalam tas dalam kondisi masih menyala, laptop bisa mengalami panas berlebih (overheat).",
                RisksEN = "• System and screen stay on indefinitely if not manually shut down.\n• If laptop is placed in a backpack while powered on, it can overheat.",
                RecommendationID = "Pastikan selalu menekan Shutdown atau menutup laptop sebelum memasukkannya ke dalam tas.",
                RecommendationEN = "Always manually shut down or sleep your laptop before packing it into a bag."
            },
            ["PowerDevice"] = new DangerAdvisoryInfo
            {
                FeatureKey = "PowerDevice",
                FeatureTitleID = "Disable Device Power Management",
                FeatureTitleEN = "Disable Device Power Management",
                CategoryID = "Manajemen Daya Perangkat Keras",
                CategoryEN = "Hardware Device Power Management",
                DescriptionID = "Menonaktifkan manajemen power-saving pada bus hardware Windows (WMI MSPower).",
                DescriptionEN = "Disables power-saving policies across Windows hardware buses (WMI MSPower).",
                RisksID = "• Pengontrol perangkat keras dilarang mematikan daya saat diam.\n• Konsumsi daya baterai laptop meningkat secara keseluruhan.",
                RisksEN = "• Hardware controllers are barred from dynamic power gating.\n• Overall laptop battery consumption increases.",
                RecommendationID = "Direkomendasikan untuk performa gaming tanpa stutter pada PC Desktop atau Laptop yang terhubung charger.",
                RecommendationEN = "Recommended for stutter-free gameplay on Desktop PCs or laptops plugged into charger."
            },
            ["UacDisable"] = new DangerAdvisoryInfo
            {
                FeatureKey = "UacDisable",
                FeatureTitleID = "Disable User Account Control (UAC)",
                FeatureTitleEN = "Disable User Account Control (UAC)",
                CategoryID = "Keamanan Sistem & Hak Administrator",
                CategoryEN = "System Security & Admin Privilege",
                DescriptionID = "Mematikan jendela konfirmasi 'Do you want to allow this app to make changes' dari Windows.",
                DescriptionEN = "Disables the Windows 'Do you want to allow this app to make changes' prompt.",
                RisksID = "• Aplikasi pihak ketiga atau malware dapat berjalan dengan hak Administrator penuh tanpa persetujuan manual Anda.\n• Mengurangi lapisan pertahanan keamanan sistem Windows.",
                RisksEN = "• Third-party apps or malware can execute with full Admin rights without prompting.\n• Reduces Windows system security barrier.",
                RecommendationID = "Hanya gunakan jika Anda pengguna mahir yang sudah tahu pasti semua aplikasi yang Anda jalankan di PC aman.",
                RecommendationEN = "Only use if you are an advanced user who is confident in every executable you run."
            },
            ["WinSecurity"] = new DangerAdvisoryInfo
            {
                FeatureKey = "WinSecurity",
                FeatureTitleID = "Disable Windows Security & Defender",
                FeatureTitleEN = "Disable Windows Security & Defender",
                CategoryID = "Proteksi Antivirus & Real-Time Scanning",
                CategoryEN = "Antivirus Protection & Real-Time Scanning",
                DescriptionID = "Mematikan seluruh layanan Microsoft Defender, MsMpEng.exe, dan SmartScreen secara permanen via TrustedInstaller.",
                DescriptionEN = "Permanently disables Microsoft Defender services, MsMpEng.exe, and SmartScreen via TrustedInstaller.",
                RisksID = "• Komputer Anda TIDAK MEMILIKI ANTIVIRUS bawaan yang aktif untuk memindai unduhan atau file mencurigakan.\n• Anda bertanggung jawab penuh atas file dan tautan yang Anda buka di internet.",
                RisksEN = "• Your PC HAS NO ACTIVE ANTIVIRUS to scan downloads or suspicious files.\n• You are solely responsible for verifying files and links you access.",
                RecommendationID = "Menghasilkan peningkatan performa dan 0% CPU overhead terbesar untuk gaming. Dapat dikembalikan ke default kapan saja dengan tombol Restore.",
                RecommendationEN = "Provides the greatest CPU performance boost and 0% overhead. Can be restored anytime with the Restore button."
            },
            ["WinUpdate"] = new DangerAdvisoryInfo
            {
                FeatureKey = "WinUpdate",
                FeatureTitleID = "Windows Update Blocker (WUB Lock)",
                FeatureTitleEN = "Windows Update Blocker (WUB Lock)",
                CategoryID = "Pembaruan Windows & Patch Keamanan",
                CategoryEN = "Windows Updates & Security Patches",
                DescriptionID = "Membekukan dan memproteksi hak akses layanan Windows Update (wuauserv, WaaSMedicSvc) agar tidak bisa berjalan di latar belakang.",
                DescriptionEN = "Freezes and locks Windows Update service permissions so Windows cannot update in the background.",
                RisksID = "• Komputer tidak akan menerima pembaruan berkala atau patch keamanan Windows otomatis sampai di-unlock.\n• Microsoft Store mungkin tertahan saat mengunduh aplikasi tertentu.",
                RisksEN = "• PC will not receive automatic Windows security patches until unlocked.\n• Microsoft Store may stall when downloading certain new apps.",
                RecommendationID = "Sangat ampuh mencegah Windows Update tiba-tiba berjalan dan memicu lag saat bermain game. Buka kunci (Unlock) jika ingin mengupdate Windows.",
                RecommendationEN = "Very effective at stopping sudden background update lag while gaming. Unlock when you wish to update Windows."
            }
        };

        /// <summary>
        /// Returns the record stored for the key, or null when the key is blank or has no entry, so
        /// callers must check for null before showing anything. For example,
        /// GetAdvisory("ramPaging") matches "RamPaging" through the case-insensitive comparer and
        /// yields the record whose recommendation sets 16 GB as the lower bound, while
        /// GetAdvisory("RamPage") yields null.
        /// </summary>
        public static DangerAdvisoryInfo? GetAdvisory(string key)
        {
            // Rejects null, empty and whitespace-only keys up front. Without this check a null key
            // would reach TryGetValue, which throws ArgumentNullException. A blank key would only
            // cost a lookup that can never match, since no stored key is blank.
            if (string.IsNullOrWhiteSpace(key)) return null;
            // TryGetValue does the hash lookup once and fills info only on success. The key is not
            // trimmed, so " RamPaging" with a leading space misses and returns null; the comparer
            // relaxes case only, not spacing or spelling.
            return _advisories.TryGetValue(key, out var info) ? info : null;
        }
    }
}
